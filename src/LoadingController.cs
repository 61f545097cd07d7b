/*
 * Drives a two-stage scene change. Close records the target and source scenes in static fields and
 * plays a closing animation. ActiveLoad then loads the Loading scene, where Start runs StartLoad
 * to swap background music and begin async loading of the target. Update holds activation until
 * the load reaches 0.9 and the "loading" animation state is no longer current.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour {

	public Animator anim;
	public Image progress;
	public static string targetScene,sourceScene;
	public static LoadingController instance;
	private AsyncOperation async;
    public GameObject[] tips;
	// Use this for initialization
	void Start () {
		// Only the instance in the Loading scene starts loading, and only when a target has been
		// set.
		if(Application.loadedLevelName =="Loading" && targetScene!=string.Empty){
			StartCoroutine("StartLoad");
		}
		instance = this;
        if (tips != null && tips.Length > 0)
            tips[Random.Range(0, tips.Length)].SetActive(true);
    }
	
	IEnumerator StartLoad () {
		// Music changes only across different scenes: gameplay targets replace it, and leaving
		// gameplay restores menu music.
		if(targetScene != sourceScene){
			if(targetScene=="Tut"){
				DestroyImmediate(SoundManager.Instance.gameObject);
				MapController.isPlaySound = false;
			}else if(targetScene=="Map" || targetScene=="Map1" || targetScene=="Map2" || targetScene=="Map3" || targetScene=="Map4" || targetScene=="Multi1"){
				DestroyImmediate(SoundManager.Instance.gameObject);
				if(MapDetail.selectedMap==0){
					Instantiate(Resources.Load("AudioPlay1"));
				} else if(MapDetail.selectedMap == 1){
					Instantiate(Resources.Load("AudioPlay2"));
				} else {
					Instantiate(Resources.Load("AudioPlay"));
				}
				MapController.isPlaySound = false;
			}else if(sourceScene=="Map" || sourceScene=="Map1" || sourceScene=="Map2" || sourceScene=="Map3" || sourceScene=="Map4" || sourceScene=="Tut" || sourceScene =="Multi1"){
				DestroyImmediate(SoundManager.Instance.gameObject);
				Instantiate(Resources.Load("AudioMenu"));
			}
		}
		async = Application.LoadLevelAsync(targetScene);
		async.allowSceneActivation = false;
		yield return async;
		Debug.Log("Loading complete");
	}
	
	// Update is called once per frame
	void Update () {
		if(async != null){
			// Unity's async progress stops at 0.9 while activation is off, so this is the ready
			// point.
			if(async.progress >= 0.9f){
				if(!anim.GetCurrentAnimatorStateInfo(0).IsName("loading")){
					async.allowSceneActivation = true;
				}
			}else{
				if(!anim.GetCurrentAnimatorStateInfo(0).IsName("loading")){
					anim.Play("loading");
				}
			}
		}
	}
	
	public void Close(string target)
	{
		progress.fillAmount = 0;
		targetScene = target;
		// Remembering the current scene lets StartLoad decide whether the music must change.
		sourceScene = Application.loadedLevelName;
		gameObject.SetActive(true);
		anim.Play("loading_close");
	}

	public void Open()
	{
		anim.Play("loading_open");
		progress.fillAmount = 1;
	}
	
	public void Loading()
	{
		anim.Play("loading");
	}
	
	public void Deactive() {
        gameObject.SetActive(false);
    }

    public void ActiveLoad()
    {
        Time.timeScale = 1;
        Application.LoadLevel("Loading");
    }
}
