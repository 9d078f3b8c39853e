/*
 * Sets the sibling label's text to the localized string for id on Awake.
 */
using UnityEngine;

public class csLocalize : MonoBehaviour {

    public StringUID id;

    void Awake()
    {
        UILabel lbl = GetComponent<UILabel>();
        lbl.text = Linguist.Inst.GetString(id);
    }
}
