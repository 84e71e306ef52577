/*
 * Yields a single ShowText line and calls no Pause before it.
 */
using System.Collections;

public class CS_FormularWorks : CutsceneBase
{
    public override IEnumerator DoCutscene()
    {
        yield return ShowText("Es klappte! Er konnte die Formulare einfach wegtrinken!");
    }
}
