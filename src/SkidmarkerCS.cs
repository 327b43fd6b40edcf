/*
 * Lays skid marks under one wheel. Update reads the WheelCollider's ground hit, decides whether
 * the wheel skids, and times the skid. SkidMesh then either spawns a pooled particle for surfaces
 * not tagged Ground or fills a pooled mark's mesh with a quad joined to the previous one through
 * lastPos. The skidding flag shows a strip is in progress and is cleared when the skid ends.
 */
using UnityEngine;

public class SkidmarkerCS : MonoBehaviour
{
    public WheelCollider CorrespondingCollider;
	private bool skidding = false;
    public Material skidMat;
    /// <summary>
    /// Trailing corners of the last quad: index 0 is the left side, 1 the right.
    /// </summary>
    private Vector3[] lastPos = new Vector3[2];
	public float minSidewaysSlip = 0.4f;
	public float minForwardSlip = 0.4f;
	private float markWidth = 0.2f;
	bool forceSkid = false;
	public CarControl carCtrl;
	float currentSkidTime = 0;
	/// <summary>
	/// Marks are laid only during the first 0.95 s of a continuous skid. The timer resets when
	/// skidding stops or when ForceSkid is called.
	/// </summary>
	float maxSkidTime = 0.95f;
	bool offroad = false;
	string offroadType = "Sand";
	bool isRearWheel = false;

    void Start()
    {
    }

    void Update()
    {
        WheelHit GroundHit;
        CorrespondingCollider.GetGroundHit(out GroundHit);
        //Skidding
		if (Mathf.Abs (GroundHit.sidewaysSlip) > minSidewaysSlip || (carCtrl != null && GroundHit.forwardSlip > minForwardSlip && carCtrl.getTireLockStatus ()) || CorrespondingCollider.brakeTorque >= 500.0f || forceSkid) {
			if(Mathf.Abs(GroundHit.sidewaysSlip) > minSidewaysSlip) Debug.Log ("Skidding caused by: sidewaysSlip");
			if(GroundHit.forwardSlip > minForwardSlip) Debug.Log ("Skidding caused by: forwardSlip");
			if(CorrespondingCollider.brakeTorque >= 500.0f) Debug.Log ("Skidding caused by: brakeTorque");
			if(forceSkid) Debug.Log ("Skidding caused by: forceSkid");

			// Any one of four causes counts: sideways slip over 0.4, forward slip over 0.4 while
			// CarControl reports locked tires, brake torque of 500 or more, or a forced skid.
			currentSkidTime += Time.deltaTime;
			if (currentSkidTime < maxSkidTime) {
				SkidMesh();

			}
        } else  {
			currentSkidTime = 0.0f;
            skidding = false;
        }
    }

	public void GoingOffroad(bool vaihto)
	{
		offroad = vaihto;
	}

	public bool isSkidding()
	{
		return skidding;
	}

	public void ForceSkid(bool force)
	{
		currentSkidTime = 0; // if forceskid false, always cut it't off
		forceSkid = force;
	}

	/// <summary>
	/// Only rear wheels emit surface particles; tags other than the three named fall back to sand.
	/// </summary>
	void OffroadSkid(string groundType)
	{
		// Skip front tires
		if (!isRearWheel)
			return;

		if (groundType == "Sand")
			SandSkid ();
		else if (groundType == "Gravel")
			GravelSkid ();
		else if (groundType == "Snow")
			SnowSkid ();
		else {
			SandSkid ();
		}


	}

	public void TireSmoke()
	{
		// The pool can run out; a null result skips the effect.
		GameObject newSkid = SkidPooler.current.GetPooledTireSmoke ();
		if (newSkid == null)
			return;
		newSkid.transform.position = transform.position;
		newSkid.SetActive (true);
	}

	void SandSkid()
	{
		GameObject newSkid = SkidPooler.current.GetPooledSand ();
		if (newSkid == null)
			return;
		newSkid.transform.position = transform.position;
		newSkid.SetActive (true);
	}

	void GravelSkid()
	{
		GameObject newSkid = SkidPooler.current.GetPooledGravel ();
		if (newSkid == null)
			return;
		newSkid.transform.position = transform.position;
		newSkid.SetActive (true);
	}

	void SnowSkid()
	{
		GameObject newSkid = SkidPooler.current.GetPooledSnow ();
		if (newSkid == null)
			return;
		newSkid.transform.position = transform.position;
		newSkid.SetActive (true);
	}

    void SkidMesh()
    {
		if (!skidMat || GameManager.Instance.gameOver) return;


		WheelHit hit;
		CorrespondingCollider.GetGroundHit(out hit);

		// A collider not tagged Ground switches to a surface particle named by its tag, and no
		// mesh mark is laid. This overwrites whatever GoingOffroad set.
		if (hit.collider != null && hit.collider.gameObject.tag != "Ground") {
			offroad = true;
			offroadType = hit.collider.gameObject.tag;

		} else {
			offroad = false;
		}

		if (offroad == true) {
			OffroadSkid (offroadType);
			return;
		}


		if (SkidPooler.current == null) {
			Destroy (this);
			return;
		}

		GameObject newSkid = SkidPooler.current.GetPooledObject ();

		// No skidding
		if (newSkid == null)
			return;
		// The pooled mark's own mesh is refilled, so no mesh is made per mark.
		Mesh mesh = newSkid.GetComponent<MeshFilter>().mesh;
		mesh.Clear();


		Vector3[] verts = new Vector3[4];
		// Twelve indices form the quad in both winding orders, so it shows from above and below.
		int[] triangles = new int[] { 0, 1, 2, 0, 2, 3, 0, 3, 2, 0, 2, 1 };

		Quaternion rotAroundNormal = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);

		// Offsets of 0.2 to each side and 0.02 up, turned with the wheel's rotation, keep the mark
		// just above the surface.
		Vector3 right = new Vector3(markWidth, 0.02f, 0);
		Vector3 left = new Vector3(-markWidth, 0.02f, 0);

        if (!skidding)
        {
			// A zero hit point is taken as no ground contact, so nothing is drawn.
			if (hit.point == Vector3.zero)
				return;
			
			// The first quad has zero length because its front and back edges coincide; it only
			// seeds lastPos for the next segment.
			verts[0] = hit.point + rotAroundNormal * right;
			verts[1] = hit.point + rotAroundNormal * left;
			verts[2] = hit.point + rotAroundNormal * left;
			verts[3] = hit.point + rotAroundNormal * right;

            lastPos[0] = verts[2];
            lastPos[1] = verts[3];

            skidding = true;

        }
        else
        {
			// Each front corner joins the matching previous back corner when the new hit lies
			// within markWidth * 10 = 2 units, which makes a continuous strip; farther away a new
			// strip begins.
			if(hit.point == Vector3.zero) return;
            // Join to the previous mark when close enough
            if ((hit.point - lastPos[1]).magnitude < (markWidth * 10f))
            {
                verts[0] = lastPos[1];
            }
            else
            {
                verts[0] = hit.point + rotAroundNormal * right;
            }
			if ((hit.point - lastPos[0]).magnitude < (markWidth * 10f))
            {
                verts[1] = lastPos[0];
            }
            else
            {
                verts[1] = hit.point + rotAroundNormal * left;
            }
			verts[2] = hit.point + rotAroundNormal * left;
			verts[3] = hit.point + rotAroundNormal * right;
                     
            lastPos[0] = verts[2];
            lastPos[1] = verts[3];

        }
        
        mesh.vertices = verts;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();

        Vector2[] uvs = new Vector2[4];
        uvs[0] = Vector2.right;
        uvs[1] = Vector2.zero;
        uvs[2] = Vector2.up;
        uvs[3] = Vector2.one;
        mesh.uv = uvs;

		newSkid.SetActive (true);
	}

	public void SetAsRearWheel(bool vaihto)
	{
		isRearWheel = vaihto;
	}
}
