using UnityEngine;

/// <summary>
/// Hides the tentacles by animator trigger when the linked button is clicked.
/// </summary>
public class Tentacles : MonoBehaviour {

    public bool isHide;
    Animator animator;
    public UIButton button;
    // Use this for initialization
    void Start () {
        // The handler is subscribed once at start and never removed.
        button.onClickButton += button_onClickButton;
        animator = this.gameObject.GetComponent<Animator>();
	}

    void button_onClickButton(GameObject sender)
    {
        animator.SetTrigger("Hide");
        Debug.Log("onMouseDown");
    }
    // Update is called once per frame
    void Update () {
	}
}
