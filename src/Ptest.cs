/*
 * Scrolls the texture offset of this particle renderer's material from (StartX, StartY) toward
 * (EndX, EndY). It moves at one unit per second on each axis and writes the offset in Awake and on
 * every frame.
 */
using UnityEngine;

public class Ptest : MonoBehaviour {

    ParticleSystem p;
    public float StartX;
    public float StartY;
    public float EndX;
    public float EndY;
	void Awake () {
        p = this.gameObject.GetComponent<ParticleSystem>();
        p.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(StartX, StartY));
    }
	
	// Update is called once per frame
	void Update () {
      
        // Each axis steps by Time.deltaTime and clamps on overshoot; for example, StartX = 0 and
        // EndX = 0.5 reach 0.5 after half a second and then stay there.
        if (EndX > StartX)
        {
            StartX = StartX + Time.deltaTime;
            if (StartX > EndX)
            {
                StartX = EndX;
            }
        }
        else if (EndX < StartX)
        {
            StartX = StartX - Time.deltaTime;
            if (StartX < EndX)
            {
                StartX = EndX;
            }
        }

        if (EndY > StartY)
        {
            StartY = StartY + Time.deltaTime;
            if (StartY > EndY)
            {
                StartY = EndY;
            }
        }
        else if (EndY < StartY)
        {
            StartY = StartY - Time.deltaTime;
            if (StartY < EndY)
            {
                StartY = EndY;
            }
        }

        p.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(StartX, StartY));
	}
}
