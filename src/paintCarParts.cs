/*
 * Puts one texture from replaceTexs on every child renderer, and can restore the materials,
 * textures and colors recorded at Start.
 */
using System;
using UnityEngine;

[System.Serializable]
public class paintCarParts : MonoBehaviour
{
	Material[] replaceMats;
	public Texture[] replaceTexs;
	int r;
	Material[] origMats;
	Texture[] origTexs;
	Color[] origCols;
	public int i;
	Renderer[] children;
	int montako;
	public float duration = 1;
	Color lerpedColor;
	public bool dontRandomize = false;
	public int manualColor = 0;
	public paintCarParts()
	{
		duration = 1;
		lerpedColor = Color.yellow;
	}

	public virtual void Start()
	{
		// Records each child's material, texture and color at the same index, so Reset can match
		// them back in order.
		children = GetComponentsInChildren<Renderer>();
		montako = children.Length;
		origMats = new Material[montako];
		origTexs = new Texture[montako];
		origCols = new Color[montako];
		i = 0;
		foreach (Renderer child in children)
		{
			origMats[i] = child.material;
			if (child.material.HasProperty("_MainTex"))
				origTexs[i] = child.material.mainTexture;
			if (child.material.HasProperty("_Color"))
				origCols[i] = child.material.color;
			i++;
		}
		Paint();
	}

	public virtual void Paint()
	{
		// Leaves everything unchanged when there are no textures or no child renderers.
		if (replaceTexs.Length < 1 || children.Length < 1) return;
		// With dontRandomize set, manualColor chooses the texture and must be below
		// replaceTexs.Length. Otherwise the pick is random; for example, three textures give r of
		// 0, 1 or 2.
		if (dontRandomize)
			r = manualColor;
		else
			r = UnityEngine.Random.Range(0, replaceTexs.Length);
		foreach (Renderer child in children)
			child.material.mainTexture = replaceTexs[r];
	}

	public virtual void Reset()
	{
		i = 0;
		// Depends on the arrays filled in Start, so it must not run before Start.
		foreach (Renderer child in children)
		{
			child.material = origMats[i];
			child.material.mainTexture = origTexs[i];
			if (child.material.HasProperty("_Color"))
				child.material.color = origCols[i];
			i++;
		}
	}
}
