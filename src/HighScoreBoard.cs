/*
 * Builds the high-score list. The player's row is initialised, a copy is added for each Facebook
 * friend, and every BtHighScore in the scene is ranked by value. Active and Deactive slide the
 * board in or out.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScoreBoard:MonoBehaviour
{


    public GameObject view;
    public BtHighScore playerHighScore;
    public UIGrid grid;
    void Start()
    {
        playerHighScore.Init();
        // Friends' rows: copies of the player's row with the names and scores Facebook gave at login.
        if (FacebookManager.playerFriends != null)
        {
            foreach (FacebookUser friend in FacebookManager.playerFriends)
            {
                BtHighScore row = NGUITools.AddChild(grid.gameObject, playerHighScore.gameObject).GetComponent<BtHighScore>();
                row.value = friend.score;
                row.name.text = friend.userName;
                // Names the row by 100 minus the score in three digits; score 40 gives "060".
                row.gameObject.name = (100 - friend.score).ToString("000");
                FacebookManager.LoadImgFromID(friend.userID, (Texture texture) => row.avatar.mainTexture = texture);
            }
        }
        grid.Reposition();
        // Bubble sort in descending order of value. Each pass moves the highest remaining value to
        // position i before that row's rank label is set; for example, scores 5, 9, 7 rank as 9 =
        // "1.", 7 = "2.", 5 = "3.". Equal scores keep their found order.
        BtHighScore[] arr = GameObject.FindObjectsOfType<BtHighScore>();
        for (int i = 0; i < arr.Length; i++)
        {
            for (int j = arr.Length - 1; j > i; j--)
            {
                if (arr[j - 1].value < arr[j].value)
                {
                    BtHighScore temp = arr[j];
                    arr[j] = arr[j - 1];
                    arr[j - 1] = temp;
                }
            }
            arr[i].index.text = (i + 1).ToString() + ".";
        }
    }

    public void Active()
    {
        transform.localPosition = Vector3.zero;
        view.GetComponent<TweenPosition>().PlayForward();
    }

    public void Deactive()
    {
        // Parks the board 2000 units left in world space while the view tween plays backwards.
        transform.position = Vector3.right * -2000;
        view.GetComponent<TweenPosition>().PlayReverse();
    }
}
