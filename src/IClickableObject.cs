/*
 * Contract for clickable objects: click begin and end, screen-position hit tests, a click
 * priority, and an enabled state.
 */
using UnityEngine;

public interface IClickableObject
{
	bool IsClicked();
	void OnClickBegin(InputInfo inputInfo);
	void OnClickEnd();
	bool CheckIfClickOnButton(Vector3 v3ScreenPosition);
	int GetClickPriority();
	bool CheckPosition( InputInfo inputInfo, bool bOnEnd, bool bOnBegin );
	bool IsEnabled();
	void SetEnabled( bool bIsEnabled );
}
