/*
 * Shows one Facebook friend as a list row. Init fills the name, id and avatar from a Graph API
 * friend dictionary. Every frame, Update finds the friend in Photon's friend list and shows
 * Offline, Online or In room. While the friend is in a room, CheckRoom shows the join button only
 * if that room holds exactly one player, and JoinRoom joins that room by name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FriendContent : MonoBehaviour {
    public RawImage avatar;
    public Text txtName;
    public Text txtStatus;

    public GameObject btJoin;

    string name;
    string status;
    string userid;

    string roomID;

	void Start () {
	
	}

    public void Init(object friend)
    {
        // Shows "Online" until Update finds Photon status for this id.
        txtStatus.text = "Online";
        Dictionary<string, object> dic = friend as Dictionary<string, object>;

        name = dic["first_name"] as string;
        userid = dic["id"] as string;
        txtName.text = "" + name;

        // The picture URL is read from the same dictionary, so the friend data must include a
        // picture field.
        string url = GraphUtil.DeserializePictureURL(friend);
        StartCoroutine(GraphUtil.LoadImgEnumerator(url, (Texture pictureTexture) => {
            if (pictureTexture != null)
            {
                avatar.texture = pictureTexture;
            }
        }));
    }

    void Update()
    {
        //check status of user
        if (PhotonNetwork.Friends != null)
        {
            FriendInfo __user = null;
            // The loop does not stop at a match, so the last match wins; with no match, the row
            // keeps its previous text.
            for (int i = 0; i < PhotonNetwork.Friends.Count; i++)
            {
                if(PhotonNetwork.Friends[i].Name == userid)
                {
                    __user = PhotonNetwork.Friends[i];
                }
            }
            if (__user != null)
            {
                if(!__user.IsOnline)
                {
                    status = "Offline";
                    txtStatus.text = status;
                    txtStatus.color = Color.gray;
                }
                else
                {
                    if(__user.IsInRoom)
                    {
                        status = "In room";
                        roomID = __user.Room;
                        // Runs every frame while the friend is in a room.
                        CheckRoom();
                    }
                    else
                    {
                        status = "Online";
                    }
                    
                    txtStatus.text = status;
                    txtStatus.color = Color.yellow;
                }
            }
        }
    }

    void CheckRoom()
    {
        // If the friend's room is not in this list, the join button keeps its previous state.
        var rooms = PhotonNetwork.GetRoomList();
        for (int i = 0; i < rooms.Length; i++)
        {
            if (rooms[i].Name == roomID)
            {
                if (rooms[i].PlayerCount == 1)
                {
                    btJoin.SetActive(true);
                }
                else
                {
                    btJoin.SetActive(false);
                }
            }
        }
    }

    public void JoinRoom()
    {
        PhotonNetwork.JoinRoom(roomID);
        MultiControl.instance.joinView.GetComponent<TweenPosition>().PlayReverse();
    }
}
