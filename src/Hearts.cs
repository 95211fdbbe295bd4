/*
 * Shows a count as a row of child sprites set to filled or empty, found by name: heart1, heart2…
 * for hearts, or 1, 2… for stars.
 */
using UnityEngine;

public class Hearts : MonoBehaviour {

	public void UpdateHearts(int life){
		gameObject.SetActive(true);
		for (int i = 0; i < transform.childCount; i++) {
			Transform tr = transform.FindChild("heart" + (i + 1));

			// Children before index life are filled, so a life of 2 with 3 children gives filled,
			// filled, empty.
			tr.GetComponent<UISprite>().spriteName = i < life ? "yx_xuetiaolanse" : "yx_xuetiaokongdi";
		}
	}

	void HideAll(){
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

    public void UpdateStars(int life)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform tr = transform.FindChild((i + 1) + "");

            tr.GetComponent<UISprite>().spriteName = i < life ? "guanqia_star1" : "guanqia_star2";
        }
    }
}
