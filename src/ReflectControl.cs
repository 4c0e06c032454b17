/*
 * Each frame builds a growing rotation and passes it as _RotMatrix to a material made from
 * curShader. Start turns the component off where image effects or the shader are unsupported.
 */
using UnityEngine;

public class ReflectControl : MonoBehaviour {

	public Shader curShader;

	public Material curMaterial;

	public float rot_SpeedX = 2f;
    public float rot_SpeedY = 2f;

	public Material material {
		get{
			if(curMaterial == null)
			{
				curMaterial = new Material( curShader);
				curMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			return curMaterial; 
		}
	}

	// Use this for initialization
	void Start () {
		if(!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}
		
		if(curShader != null && !curShader.isSupported)
		{
			enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {

		// These act as Euler angles growing a fixed step per frame, so the spin follows frame
		// rate: ten frames from 2 reach 22 and 16 degrees.
		rot_SpeedX += 2f;
		rot_SpeedY += 1.4f;
		Quaternion rotation =Quaternion.Euler (rot_SpeedX, rot_SpeedY, 0);
		
		Matrix4x4 rotationMatrix = Matrix4x4.TRS( Vector3.zero, rotation, Vector3.one );
		if(curShader != null)
		{
			material.SetMatrix("_RotMatrix",rotationMatrix);
		}
	}

	void OnDisable()
	{
	}
}
