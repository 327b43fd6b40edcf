/*
 * Each frame rebuilds myText as chrAmount copies of the single character with code asciiCode, so 5
 * copies with the defaults.
 */
using UnityEngine;

public class AsciiTester:MonoBehaviour{
public TextMesh myText;
public int chrAmount=5;
public int asciiCode=9646;

void Start(){

}

void Update(){
myText.text=strAscii();
}

string strAscii(){
return myAscii("X",chrAmount);
}

string myAscii(string merkki,int maara){
string retu=string.Empty;
for(int xx=0;xx<maara;xx++){
retu+=convertIt(asciiCode);
}
return retu;
}

string convertIt(int a){
string retu=string.Empty;
// Convert.ToChar throws for codes below 0 or above 65535.
retu+= System.Convert.ToChar(a);
return retu;
}
}
