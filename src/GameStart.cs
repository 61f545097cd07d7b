/*
 * Runs the pre-game countdown and then starts the game. Start shows the stage's main mission.
 * After a 2-second delay, Count shows each number with a sound and a one-second progress fill,
 * then calls itself until the count passes zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStart : MonoBehaviour 
{
	public static GameStart instance;
	public Text countDown;
	public Image progress;
	protected InterfaceAnimManager animManager;
	public Text missionText;

	private int second = 3;

	void Start () 
	{
		animManager = GetComponent<InterfaceAnimManager>();
		instance = this;

		StartCount();
		
		// selectedMap is used 0-based and selectedLevel 1-based, hence the -1 on the stage index.
		missionText.text = "Mission: " + GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel-1].mainMission.GetDesType();
	}

	public void StartCount()
	{
		animManager.startAppear(false);
		// Invoke finds the method by its name string, so renaming Count breaks this call.
		Invoke("Count", 2f);
	}

	public void Count()
	{
		countDown.text = second.ToString();

		// Trace: second goes 3, 2, 1 and then 0, which shows "READY!". The next decrement makes it
		// -1 and ends the count.
		if (second == 0)
		{
			countDown.text = "READY!";
			SoundManager.PlaySound("getready");
		}
		else {
			SoundManager.PlaySound(second.ToString());
		}
		
		LeanTween.value(gameObject, 0f, 1f, 1f).setOnUpdate((float value) => {
			progress.fillAmount = value;
		}).setOnComplete(()=>{
			second--;

			if (second < 0)
			{
				//load game
				animManager.startDisappear(false);
				// The game starts 1 second after the disappear animation begins, and this object
				// is destroyed 1 second after that.
				Invoke("StartGame", 1f);
				Invoke("Deactive", 2f);
			}
			else {
				Count();
				countDown.GetComponent<Animator>().Play("txt_Appear", 0, 0f);
			}
		});
	}


	private void StartGame()
	{
		GameManager.instance.StartGame();
	}

	private void Deactive()
	{
		Destroy(gameObject);
	}
}
