/*
 * Passes each rendered camera frame through the Hidden/BWDiffuse shader, with intensity as its
 * _bwBlend value; it also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BWEffect : MonoBehaviour {
	public float intensity;
	Material material;

	public BWEffect(){

	}
 	
	void Awake () {
		material = new Material( Shader.Find("Hidden/BWDiffuse") );
	}
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
	// At zero intensity the frame is copied straight through and the shader pass is skipped.
	if(intensity==0) //Dont bother 
	{
	Graphics.Blit (source, destination); 
	return;
	}
	material.SetFloat ("_bwBlend",intensity);
		Graphics.Blit (source, destination, material);
	}
}
