/*
 * Serializable container for a player's achievements, maps, stashed money and best time, plus the
 * money and hitpoints of the current run.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

[System.Serializable]
class PlayerData
{
	public List<string> achievements = new List<string>();
	
	public Dictionary<string, Map> maps;

	
	public int stashMoney;
	
	public float bestTime;
	
	//values for current run
	public int currentMoney;
	public int currentHitpoints;
}
