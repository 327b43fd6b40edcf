/*
 * At startup, replaces the text with a no-money notice when the loaded level is tutorial or
 * testdrive, and keeps the earlier text in origText.
 */
using UnityEngine;

public class BankGuide:MonoBehaviour{
public TextMesh myText;
string origText=string.Empty;

void Start(){
if(!myText)return;
origText=myText.text;
if(MySceneLoader.loadedLevelName()=="tutorial"||MySceneLoader.loadedLevelName()=="testdrive")
myText.text="TUTORIAL LEVELS DO NOT ACCUMULATE MONEY";
}

}
