/*
 * Serializable record of one level's results. RoundEnds copies a finished round into the thisRound
 * fields, then folds those values into best-value records, the busted and escaped counters, the
 * clear check and running totals. Each record method raises its value only when the new one is
 * larger, except TimeRecord, which keeps the smallest. MoneyBagCount sets the target count that
 * TargetsRobbed compares against. Stats turns the stored values into home screen text through the
 * formatting helpers.
 */
using UnityEngine;

[System.Serializable]
public class Map {

	public int index;
	public string nickname;
	public string sceneName;

	// Records
	public bool cleared;
	public bool isCompleted;
	public bool thisRoundEscape;
	public float thisRoundTime;
	public int thisRoundRobberies;
	public int thisRoundMoney;
	public int thisRoundRatio;
	public int thisRoundSecrets;

	// Stats
	public int moneyRecord;
	public int secretRecord;
	public int ratioRecord;
	public int robberyRecord;
	public int deathCount;
	public int escapeCount;
	public int clearCount;
	public float longestRun;
	/// <summary>
	/// Starts high so that the first clear's time replaces it.
	/// </summary>
	public float timeRecord = 999999f;
	public int totalRobberyTargets;
	public int totalRobberies;
	public int totalSecrets;
	public int mileage; // Total distance traveled (in meters)

	// Special tasks
	private bool[] tasks = new bool[10];


	// Constructor
	public Map(int idx, string nam) {

		index = idx;
		sceneName = nam;

		Debug.Log("map created. index: " + index + " nickname: " + nickname + " sceneName: " + sceneName);

		if (tasks == null) {
			tasks = new bool[10];
		}

	}
	// End Consructor

	public void RoundEnds(float duration, int robberies, bool escaped, int money, int ratio, int secrets) {

		Debug.Log("Round stats, duration: " + duration + " | robberies: " + robberies + " | escaped: " + escaped + " | money: " + money + " | ratio: " + ratio + " | secrets: " + secrets);

		thisRoundTime = duration;
		thisRoundRobberies = robberies;
		thisRoundEscape = escaped;
		thisRoundMoney = money;
		thisRoundRatio = ratio;
		thisRoundSecrets = secrets;

		// The records read the round values stored just above. TimeRecord, which runs later
		// through TargetsRobbed, depends on thisRoundTime already being set.
		MoneyRecord(thisRoundMoney);
		RobberyRecord(thisRoundRobberies);
		RatioRecord(thisRoundRatio);
		LongestRun(thisRoundTime);
		Secrets(thisRoundSecrets);


		if (thisRoundEscape) {
			Escape();
		} else {
			Death();
		}

		// Example: with totalRobberyTargets at 5, robbing 5 or more counts as a clear. Robbing 3
		// only offers 3 to the robbery record, which the call above has already done.
		TargetsRobbed(robberies);

		totalRobberies += robberies;

	}

	public void ThisRoundTime(float duration) {
		thisRoundTime = duration;
	}

	public void MoneyBagCount(int amount) {
		totalRobberyTargets = amount;
	}

	public void MoneyRecord(int amount) {

		if (amount > moneyRecord) {
			moneyRecord = amount;
		}

	}

	public void RatioRecord(int amount) {

		if (amount > ratioRecord) {
			ratioRecord = amount;
		}

	}

	public void LongestRun(float duration) {

		if (duration > longestRun) {
			longestRun = duration;
		}

	}

	public void Secrets(int amount) {

		if (amount > secretRecord) {
			secretRecord = amount;
		}

	}

	public void UpdateNickname(string myNewNickname) {
		Debug.Log("Map " + index + " nickname set to: " + myNewNickname);

		nickname = myNewNickname;
	}

	public void Death() {
		deathCount++;
	}

	public void Escape() {
		escapeCount++;
	}

	public void TargetsRobbed(int amount) {

		// While totalRobberyTargets is still zero, any non-negative count reaches the clear
		// branch.
		if (amount >= totalRobberyTargets) {
			AllCleared();
		}
		else {
			RobberyRecord(amount);
		}

	}

	public void RobberyRecord(int amount) {

		if (amount > robberyRecord) {
			robberyRecord = amount;
		}

	}

	public void AllCleared() { // All targets robbed at least once
		cleared = true;
		clearCount++;

		TimeRecord();
		Completed();
	}

	public void Completed() {
		isCompleted = true;
	}

	public void TimeRecord() {

		if (thisRoundTime < timeRecord) {
			timeRecord = thisRoundTime;
		}

	}

	public void Mileage(int meters) {
		mileage += meters;
	}

	public void SpecialTaskDone(int taskID) {

		Debug.Log("Marking special task [" + taskID + "] done...");

		// IDs at or beyond the array length are ignored rather than stored.
		if (taskID < tasks.Length) {
			tasks[taskID] = true;
		}
	}

	public bool isTaskDone(int taskID) {
		// Returns false by default
		bool yay = false;

		// An ID past the end reads as not done.
		if (taskID < tasks.Length) {
			yay = tasks[taskID];
		}

		return yay;
	}

	public int TasksDone() {

		int answer = 0;

		return answer;
	}

	public int TasksTotal() {

		int answer = 0;

		return answer;
	}

	// Formatted text printed on home screen on challenge select
	public string Stats() {
		string teksti = string.Empty;


		// A target count of zero or less prints as "?", giving for example "3/?".
		teksti += "Most robberies in one run: " + robberyRecord + "/" + formatZeroToSymbol(totalRobberyTargets);
		teksti += "\n";

		// The fastest time appears only after a clear, because timeRecord holds its large starting
		// value until then.
		if (cleared) {
			teksti += "Fastest clear time: " + formattedTime(timeRecord);
			teksti += "\n";
		}
		teksti += "Longest run: " + formattedTime(longestRun);
		teksti += "\n";


		teksti += "\n";

		teksti += "Biggest paycheck: $" + moneyRecord;
		teksti += "\n";
		teksti += "Best ratio: $" + ratioRecord + "/sec";


		teksti += "\n";
		teksti += "\n";

		teksti += "Busted: " + deathCount + " times";
		teksti += "\n";
		teksti += "Escaped: " + escapeCount + " times";

		teksti += "\n";
		teksti += "\n";

		teksti += "Distance traveled: " + formattedDistance();
		teksti += "\n";

		teksti += "Total robberies: " + totalRobberies;

		return teksti;
	}

	public string formattedDistance () {

		int metriArvo = 0;
		float kilometrit = 0f;

		// Meter format
		if (mileage < 1000) {
			return string.Empty + mileage + " meters";
		}

		// Show up to 3 decimals
		kilometrit = mileage / 1000f;
		kilometrit = Mathf.Round(kilometrit * 1000f)/1000f;

		return kilometrit + " km";
	}

	public string formatZeroToSymbol (int arvo) {

		string teksti = "?";

		if (arvo > 0) {
			teksti = string.Empty + arvo;
		}

		return teksti;
	}

	public string formattedTime (float arvo) {
		string teksti = string.Empty;

		// Works in hundredths. For example, 83.456 rounds to 8346; the last two digits "46" become
		// the fraction, and the rest, "83", becomes seconds, split into 1 minute 23 seconds,
		// giving "01:23.46".
		int pilkku = (int)Mathf.Round(arvo*100f);
		string fiks = string.Empty;

		fiks = pilkku.ToString("F0");
		// Padding keeps at least two digits so the hundredths substring works. For 0.05, "05"
		// leaves an empty seconds part, TryParse fails and seconds stay 0, giving "00:00.05".
		if (fiks.Length <= 1) {
			fiks = "0" + fiks;
		}

		string s, m, h = string.Empty;
		string s_ = fiks.Substring(0, fiks.Length-2);
		int temp_sec = 0;

		if (int.TryParse(s_, out temp_sec)) {
			temp_sec = int.Parse(s_);
		}
		int temp_min = (int)Mathf.Floor(temp_sec/60);
		temp_sec = temp_sec - (temp_min * 60);

		s_ = string.Empty + temp_sec;
		if (temp_sec < 10) {
			s_ = "0" + temp_sec;
		}
		s = s_;

		m = string.Empty + temp_min;
		if (temp_min < 10) {
			m = "0" + temp_min;
		}

		h = fiks.Substring(fiks.Length-2);



		teksti = m + ":" + s + "." + h;


		return teksti;
	}

}
