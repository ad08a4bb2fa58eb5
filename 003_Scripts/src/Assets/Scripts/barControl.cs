/*
 * Moves the player icon right along a progress bar until it reaches local x = 0. It then shows the
 * result panel with a rating based on controlTargets.starsCollected and sets the static win flag.
 * The killer icon trails the player icon by one fifth of the gap between the killer and the
 * nearest active player. When the object is destroyed after a win, it stores the best star count
 * for the level in PlayerPrefs, may advance the page, and creates the next level's key.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class barControl : MonoBehaviour {

	public Transform playerIcon;
	public Transform killerIcon;
	public GameObject resultado;
	
	private GameObject[] players;
	private GameObject killer;
	private Vector3 killerTarget;
	
	[System.NonSerialized]
	public static bool win;
	
	public virtual void Start () {
		// win is static, so it keeps its value between scenes unless it is reset here.
		win = false;
		players = GameObject.FindGameObjectsWithTag ("player");
		killer = GameObject.FindWithTag ("killer");
	}
	public virtual void Update () {
		Vector3 position; 
		position =  new Vector3();
		string text = null;
		// Once resultado is active, the whole bar update stops, so the result is shown only once.
		if (!resultado.activeSelf)
		{
			position = playerIcon.localPosition;
			position.x += 1.5f * Time.deltaTime;
			// Overshoot is pinned to 0 so the equality test below can fire: x = -0.01 plus 0.02
			// gives 0.01, which is clamped to 0.
			if(!(position.x<=0))
				position.x =  0;
				
			playerIcon.localPosition = position;
			if(position.x==0)
			{
				resultado.SetActive(true);
				int star = controlTargets.starsCollected;
				if(star==3)
					text = "Perfect!!";
				else if(star==2)
					text = "Great!";
				else
					text = "Good!";
				resultado.SendMessage("SetTitle",text,SendMessageOptions.DontRequireReceiver);
				win = true;
			}
			// The killer's target sits left of the player icon by the distance divided by 5; a
			// distance of 50 places it 10 units behind.
			position.x -= getDistance() / 5;
			killerTarget = position;
			killerIcon.localPosition = Vector3.Lerp(killerIcon.localPosition, killerTarget, 0.2f * Time.deltaTime);
		}

	}
	
	public virtual void OnDestroy () {
		string KEY = null;
		int num = 0;
		
		if(win)
		{
			KEY = "1_"+PageControl.levelNumber;
			num = PlayerPrefs.GetInt(KEY,0);
			if(controlTargets.starsCollected>num)
				num = controlTargets.starsCollected;
			PlayerPrefs.SetInt(KEY,num);
			Debug.Log(PageControl.levelNumber+"     "+PageControl.levelNumber%PageControl.MAX_LEVELS);
			// The last level of a page moves currPage on, unless it is already the last page.
			if( PageControl.levelNumber % PageControl.MAX_LEVELS == 0 && PageSelector.currPage < PageSelector.MAX_PAGES-1)
				PageSelector.currPage++;
			KEY = "1_" + (PageControl.levelNumber+1);
			if(!PlayerPrefs.HasKey(KEY))
				PlayerPrefs.SetInt(KEY,0);
			PlayerPrefs.Save();
		}	
	}
	
	/// <summary>
	/// Returns the absolute x gap between the killer and the active player with the smallest local
	/// x, or 0 if no active player lies below the 1000 sentinel. With players at 200 and 150 and
	/// the killer at 100, the result is 50.
	/// </summary>
	public virtual float getDistance()
	{
		Vector3 pos = new Vector3();
		int num = 0;
		float calc = 0;
		pos = new Vector3(1000,0,0);
		num = players.Length;
		for(int i = 0;i<num;i+=1)
		{
			if(players[i].activeSelf)
			if(!(players[i].transform.localPosition.x>=pos.x))
			pos = players[i].transform.localPosition;
		}
		if(!(pos.x>=1000))
		{
			calc = killer.transform.localPosition.x - pos.x;
			// The square root of the square is the absolute value of the gap.
			calc = Mathf.Sqrt(calc*calc);
		}
		else
			calc = 0;
		return calc;
	}
}
