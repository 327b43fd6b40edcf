using UnityEngine;

public class Ammus:MonoBehaviour{
public int nro;
public string nimi;
public float kesto;
public bool kaytossa;
public Color vari;
public bool automaattinen,kertaluonti;

float startWidth=0.5f,endWidth=0.35f;

/// <summary>
/// Draws a two-point line on a new object named nim, alerts civilians near both ends and spawns wood debris at the
/// end point.
/// </summary>
public Ammus(string nim,Vector3 alkupiste,Vector3 loppupiste){
Debug.Log(nim);
LineRenderer linu=new GameObject(nim).AddComponent<LineRenderer>();
linu.SetVertexCount(2);
linu.SetWidth(startWidth,endWidth);
linu.SetPosition(0,alkupiste);
linu.SetPosition(1,loppupiste);
Alert(alkupiste);
Alert(loppupiste);
GameObject SuhiCloud=Instantiate(GameManager.Instance.getWoodDebris(0),loppupiste,Quaternion.identity);
}

public Ammus(int num,string nim,float kes,bool kay,Color var,bool autom,bool kerta){
nro=num;
nimi=nim;
kesto=kes;
kaytossa=kay;
vari=var;
automaattinen=autom;
kertaluonti=kerta;
}

void Alert(Vector3 myPos){
// Unlike Alert.cs, only Civilian tags react here; enemies are not alerted.
Collider[] hitColliders = Physics.OverlapSphere(myPos,20,(1<<12),QueryTriggerInteraction.Collide);
       
 foreach (Collider col in hitColliders) 
 if(col.gameObject.tag=="Civilian"){
 col.gameObject.SendMessage("Alert");
 }
}
}
