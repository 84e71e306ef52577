/*
 * Init sets objectToShow to the opposite of valueToSet. DoCutscene yields Wait(3), then applies
 * valueToSet, so the object's active state flips once the wait ends.
 */
using UnityEngine;

public class CS_ShowHint : CutsceneBase
{
    [SerializeField] GameObject objectToShow;
    [SerializeField] bool valueToSet;
	public override void Init()
	{
		objectToShow.SetActive(!valueToSet);
		return;
	}
	
    public override System.Collections.IEnumerator DoCutscene()
    {
        yield return Wait(3);
        objectToShow.SetActive(valueToSet);
    }
}
