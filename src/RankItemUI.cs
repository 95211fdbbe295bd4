using UnityEngine;

/// <summary>
/// Has no behaviour; it only marks the list item.
/// </summary>
public class RankItemUI : MonoBehaviour {


    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
