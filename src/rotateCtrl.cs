[global::System.Serializable]
public partial class rotateCtrl : global::UnityEngine.MonoBehaviour {
	public float speed;

	public rotateCtrl() {
		speed = 10;
	}
	
	public virtual void  Update () 
	{
		// Angle per frame is axis (-1..1) times deltaTime times speed, so speed 10 gives 10
		// degrees per second.
		this.transform.Rotate(global::UnityEngine.Vector3.up * global::UnityEngine.Input.GetAxis("Horizontal") * global::UnityEngine.Time.deltaTime * speed);
	}
	
	public virtual void Main() {}
}
