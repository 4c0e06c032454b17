using UnityEngine;
using Vectrosity;

public class DrawPoints : MonoBehaviour {

	public int numberOfDots = 800;
	public float interval = 2.0f;
	public float speed_factor = 1.4f;
	
	Vector2[] dotPoints;
	Vector2[] txtPoints;
	VectorPoints dots;

	float cx = Screen.width / 2;
	float cy = Screen.height / 2;

	float rotate = 0.0f;
	float range = 0.0f;
	float rotate_speed = 0.0f;
	float step = 0.0f;
	float freq = 0.0f;
	int textSize = 0;
	float off = 0.0f;
	float hoff = 0.0f;
	string text = "LOADING...";
	bool isText = true;

	void Start() {
	
		float size = Mathf.Min (Screen.width, Screen.height);
		// Worked sizes for a 1280x720 screen: size 720, off 30, hoff 15, range about 128.6,
		// textSize 36.
		cx = Screen.width/2 + Screen.width / 24;
		cy = Screen.height/6;
		off = size / 24;
		hoff = off/2;
		
		float lineSize = 1.0f;
		//最外围圆半径
		range = size / 5.6f;
		textSize = (int)(range * 2 / 7);
	
		Color color = Color.white*1.2f;
		dotPoints = new Vector2[numberOfDots];
		txtPoints = new Vector2[numberOfDots];
		var colours = new Color[numberOfDots];
		for (var i = 0; i < colours.Length; i++)
			colours[i] = color;
		dots = new VectorPoints("Dots", dotPoints, colours, null, lineSize);
		//初始化
		for (int i = 0; i < numberOfDots; i++) {
			dotPoints[i].Set(cx, cy);
		}
		// Assumes every character is textSize wide, so the text is centred on cx.
		MakePointText(text, new Vector2(cx-text.Length*textSize/2, cy+textSize/2), textSize, 1.0f, 1.5f, true);
		changeStatus();
		
		// The first shape is set at once by the call above, then re-randomised every interval
		// seconds.
		InvokeRepeating("changeStatus", interval, interval);
	}
	
	void changeStatus() {
		//旋转速度
		rotate_speed = (Random.Range(0.0f, 1.0f) * 0.2f + 0.1f)*speed_factor;
		//一张圆图的步长
		step = (Random.Range(0.0f, 1.0f) * 3.14f + 0.06f)*10;
		freq = (Random.Range(0.0f, 1.0f) * 0.2f + 0.5f)*1;

		isText = true;
	}

	void Update() {
		// Fraction of the remaining distance each dot covers this frame, so motion eases out.
		float speed = Time.deltaTime * 3.6f;
		if (isText) {
			for (var i = 0; i < numberOfDots; i++) {
				// The random term spans plus or minus hoff, so dots keep shimmering around their
				// target points.
				dotPoints[i].x += ((txtPoints[i].x + Random.Range(0.0f, off) - hoff) - dotPoints[i].x) * speed;
				dotPoints[i].y += ((txtPoints[i].y + Random.Range(0.0f, off) - hoff) - dotPoints[i].y) * speed;
			}
		} else {
			rotate += rotate_speed * Time.deltaTime;
			float rad;
			float fx;
			float fy;
			for (var i = 0; i < numberOfDots; i++) {
				// Each dot's radius swings between -range and range as rotate advances, offset per
				// dot by freq.
				rad = (float)System.Math.Cos(rotate * 2.321f + freq * i) * range;
				//want[x]
				fx = cx + (float)System.Math.Cos(rotate + step * i) * rad;
				//want[y]
				fy = cy + (float)System.Math.Sin(rotate + step * i) * rad;

				dotPoints[i].x += (fx-dotPoints[i].x) * speed;
				dotPoints[i].y += (fy-dotPoints[i].y) * speed;
			}
		}
		dots.Draw ();
	}

	void MakePointText(string text, Vector2 startPos, float size, float charSpacing, float lineSpacing, bool uppercaseOnly) {
		int arc = 0;
		float total = 0.0f;
		var arcs = new float[100];
		var steps = new int[100];
		int arcIndex = 0;
		
		// 计算字母总长度
		for (int i = 0; i < text.Length; i++) {
			int vectorNum;
			int ascii = System.Convert.ToInt32(text[i]);			
			// This line checks for a lower-case character (fortunately, the range of lower-case is contiguous in the ASCII table) and converts it to uppercase if it is
			if (uppercaseOnly && ascii >= 97 && ascii <= 122) ascii -= 32;
			vectorNum = VectorChar.data[ascii].Length;
			// VectorChar data holds start and end points in pairs, so each pair is one segment.
			arc += vectorNum / 2;
			for (int j = 0; j < vectorNum; j+=2) {
				arcs[arcIndex] = Vector2.Distance(VectorChar.data[ascii][j+1], VectorChar.data[ascii][j]);
				total += arcs[arcIndex];
				arcIndex++;
			}
		}
		
		// 计算每个线段要分成几份
		// Iterate through the total arc lengths we have just calculated and work out how many dots this arc shouldget
		// 这样可以小线段分的少 大线段分的多     总体上 线段就会均匀分布 
		var totalDots = 0;
		for (int k = 1; k < arc; k++) {
			// Dots are shared out by segment length, rounding up from .55. A segment holding 10%
			// of the total length gets 80 of 800 dots.
			steps[k] = Mathf.FloorToInt(arcs[k] * numberOfDots / total + 0.45f);
			totalDots += steps[k];
		}
		// Any rounding errors left the totalDots count less than the number of dots being used, pop the remainder
		// onto the first arc...the subpixel human eyes wont notice!
		steps[0] = numberOfDots - totalDots;

		// Another time-consuming iteration, where we finally work out our point
		float nx = 0.0f;
		float ny = 0.0f;
		var arcNum = 0;
		var pos = 0;
		var spacing = new Vector2(size, size);
		// This pass must walk segments in the same order as the first, so arcNum matches the steps
		// array.
		for (var i = 0; i < text.Length; i++) {
            int ascii = System.Convert.ToInt32(text[i]);

            if (ascii == 32) {
                nx += charSpacing;
                continue;
            }
            // Same lowercase fold as the first pass, keeping the segment order identical.
            if (uppercaseOnly && ascii >= 97 && ascii <= 122) ascii -= 32;
            int len = VectorChar.data[ascii].Length;
            for (var j = 0; j < len; j += 2) {
                // Glyph points are in character units: shift by the character offset, then scale
                // by size.
                var start = Vector2.Scale(VectorChar.data[ascii][j] + new Vector2(nx, ny), spacing) + startPos;
                var end = Vector2.Scale(VectorChar.data[ascii][j + 1] + new Vector2(nx, ny), spacing) + startPos;
                var dotCount = steps[arcNum];
                ++arcNum;
                for (int l=0; l < dotCount; ++l) {
                    // Dots run from start toward end and never reach end itself. A dotCount of
                    // zero skips the loop, so there is no division by zero.
                    txtPoints[pos] = ((end * l + start * (dotCount - l)) / dotCount);
                    ++pos;
                }
            }
            nx += charSpacing;
		}
    }

    void OnDestroy() {
        dotPoints = null;
        txtPoints = null;
        dots = null;
    }
}
