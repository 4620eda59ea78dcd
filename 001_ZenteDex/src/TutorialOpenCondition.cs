/*
 * Describes when a tutorial opens, filled from a tutorial data record by SetByDB.
 */
using EZData;

public class TutorialOpenCondition
{
	public int BaseTutorialID;
	public bool isFriendTutorial;
	public TOpenCondition openCondition;

	public int StartTutorialId;
	public int EndTutorialId;

	public string SceneName = string.Empty;
	public string UIWindowType = string.Empty;

	public void SetByDB(ZenteDex.GameData.DBC_TutorialData dbData)
	{
		BaseTutorialID = dbData.TutorialId;
		// Start type 0 selects OPEN_SCENE and every other value selects OPEN_UI;
		// TutorialStartValue then goes to SceneName or UIWindowType only.
		openCondition = (dbData.TutorialStartType == 0)? TOpenCondition.OPEN_SCENE : TOpenCondition.OPEN_UI;
		if(openCondition == TOpenCondition.OPEN_SCENE)
		{
			SceneName = dbData.TutorialStartValue;
		}
		else if(openCondition == TOpenCondition.OPEN_UI)
		{
			UIWindowType = dbData.TutorialStartValue;
		}
	}
}
