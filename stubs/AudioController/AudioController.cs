// Stand-in for the ClockStone Audio Toolkit (AudioController, AudioObject): no audio device; records what is playing.
using System.Collections.Generic;

public class AudioObject
{
    private readonly string id;

    public AudioObject(string audioID) { id = audioID; }

    public string audioID { get { return id; } }
    public bool IsMusic { get; internal set; }
    public bool IsPlaying { get; internal set; }
}

public static class AudioController
{
    // Sounds count as playing from Play until Stop (no clip lengths here).
    private static readonly List<AudioObject> playing = new List<AudioObject>();

    public static readonly List<string> History = new List<string>();   // every id passed to Play/PlayMusic
    public static AudioObject CurrentMusic { get; private set; }
    public static bool MusicEnabled { get; private set; } = true;

    public static AudioObject Play(string audioID)
    {
        AudioObject ai = new AudioObject(audioID) { IsPlaying = true };
        playing.Add(ai);
        History.Add(audioID);
        return ai;
    }

    // Starts a music track, stopping the previous one.
    public static AudioObject PlayMusic(string audioID)
    {
        StopMusic();
        AudioObject ai = Play(audioID);
        ai.IsMusic = true;
        CurrentMusic = ai;
        return ai;
    }

    public static bool IsPlaying(string audioID)
    {
        if (string.IsNullOrEmpty(audioID)) return false;
        foreach (AudioObject ai in playing)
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
        AudioObject music = CurrentMusic;
        CurrentMusic = null;
        music.IsPlaying = false;
        return playing.Remove(music);
    }

    public static void StopAll()
    {
        foreach (AudioObject ai in playing) ai.IsPlaying = false;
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
