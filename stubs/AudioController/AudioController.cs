// Stand-in for the ClockStone Audio Toolkit (AudioController, AudioObject, AudioInstance): no audio device; records what is playing.
using System.Collections.Generic;

public class AudioObject
{
    private readonly string id;

    public AudioObject(string audioID) { id = audioID; }

    public string audioID { get { return id; } }
    public bool IsMusic { get; internal set; }
    public bool IsPlaying { get; internal set; }
}

// The return type the game's callers use for Play/PlayMusic.
public class AudioInstance : AudioObject
{
    public AudioInstance(string audioID) : base(audioID) { }
}

public static class AudioController
{
    // Sounds count as playing from Play until Stop (no clip lengths here).
    private static readonly List<AudioInstance> playing = new List<AudioInstance>();

    public static readonly List<string> History = new List<string>();   // every id passed to Play/PlayMusic
    public static AudioInstance CurrentMusic { get; private set; }
    public static bool MusicEnabled { get; private set; } = true;

    public static AudioInstance Play(string audioID)
    {
        AudioInstance ai = new AudioInstance(audioID) { IsPlaying = true };
        playing.Add(ai);
        History.Add(audioID);
        return ai;
    }

    // Starts a music track, stopping the previous one.
    public static AudioInstance PlayMusic(string audioID)
    {
        StopMusic();
        AudioInstance ai = Play(audioID);
        ai.IsMusic = true;
        CurrentMusic = ai;
        return ai;
    }

    public static bool IsPlaying(string audioID)
    {
        if (string.IsNullOrEmpty(audioID)) return false;
        foreach (AudioInstance ai in playing)
            if (ai.audioID == audioID) return true;
        return false;
    }

    // Stops every playing instance of the item; true if one was playing.
    public static bool Stop(string audioID)
    {
        bool any = false;
        for (int i = playing.Count - 1; i >= 0; i--)
        {
            if (playing[i].audioID != audioID) continue;
            playing[i].IsPlaying = false;
            if (playing[i] == CurrentMusic) CurrentMusic = null;
            playing.RemoveAt(i);
            any = true;
        }
        return any;
    }

    public static bool StopMusic()
    {
        if (CurrentMusic == null) return false;
        AudioInstance music = CurrentMusic;
        CurrentMusic = null;
        music.IsPlaying = false;
        return playing.Remove(music);
    }

    public static void StopAll()
    {
        foreach (AudioInstance ai in playing) ai.IsPlaying = false;
        playing.Clear();
        CurrentMusic = null;
    }

    // Mutes or unmutes the music channel; the track keeps its playing state.
    public static void EnableMusic(bool b)
    {
        MusicEnabled = b;
    }

    public static void SetCategoryVolume(string name, float volume)
    {
    }

    // Forgets everything recorded (for tests).
    public static void Reset()
    {
        StopAll();
        History.Clear();
        MusicEnabled = true;
    }
}
