using UnityEngine;

public class AnimateScale:MonoBehaviour{
public bool fade;
public SpriteRenderer rendi;
public float startScale=0.5f;
public float endScale=1.5f;
public float speed=5;
public float lifespan=5;
public float fadeSpeed=1;
public float fadeDelay=2;
float fadeTime=2;

void OnEnable(){
if(!rendi)rendi=GetComponent<SpriteRenderer>();
// Fading starts fadeDelay seconds after each activation, e.g. 2 seconds with defaults.
fadeTime=Time.time+fadeDelay;
transform.localScale=Vector3.one*startScale;
Invoke("Remove",lifespan);
}

void Update(){
Vector3 bupm=Vector3.one*endScale;
transform.localScale=Vector3.MoveTowards(transform.localScale,bupm,Time.deltaTime*speed);
if(fade)FadeOut();
}

void FadeOut(){
if(!rendi||Time.time<fadeTime)return;
Color c=rendi.color;
c.a=Mathf.MoveTowards(c.a,0,Time.deltaTime*fadeSpeed);
rendi.color=c;
}

/// <summary>
/// Deactivates instead of destroying, and restores startScale and full alpha for the next activation.
/// </summary>
void Remove(){
gameObject.SetActive(false);
transform.localScale=Vector3.one*startScale;
if(rendi){Color c=rendi.color;c.a=1;rendi.color=c;}
}
}
