/*
 * Looks up message text by id by delegating to TextMasterManager's GetText.
 */
using LitJson;

public class LdbMessage : LDBTableBase
{
    public LdbMessage() 
    {
    }

	public string GetMessage(int id)
	{
		return TextMasterManager.Instance.GetText(id);
	}
}
