/*
 * Drives one alert instance in process: a three-button alert reports the pressed index to its
 * callback and closes, a plain message gets a single OK button, and a second alert opened over the
 * first still reports when it has finished opening.
 */
using System;
using System.Linq;
using ORUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine in-process")]
public class AlertTests
{
	[Fact]
	public void EachAlertButtonRunsItsCallbackAndClosesTheAlert()
	{
		EngineHost.SetPaths(AppContext.BaseDirectory, Host.NewDataDir());
		ORAlertViewController alert = ORAlertViewController.Instance;
		int pressed = -1;
		alert.PresentAlertView((button, index) => pressed = index, "Really?", 3, "Question", "Yes", "No", "Later");
		EngineHost.RunFrame();
		// The Close button is left out so only the alert's own buttons remain, in child order.
		Button[] buttons = alert.GetComponentsInChildren<Button>().Where(b => b.name != "Close").ToArray();
		Assert.Equal(new[] { "Yes", "No", "Later" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
		Assert.Equal("Question", alert.windowTitleLabel.text);
		UIHost.Click(buttons[1].gameObject);
		Assert.Equal(1, pressed);
		Assert.False(alert.gameObject.activeSelf);

		alert.PresentAlertView("Only one");
		EngineHost.RunFrame();
		Button[] one = alert.GetComponentsInChildren<Button>().Where(b => b.name != "Close").ToArray();
		Assert.Single(one);
		Assert.Equal("OK", one[0].GetComponentInChildren<Text>().text);
		UIHost.Click(one[0].gameObject);
		Assert.False(alert.gameObject.activeSelf);
		// Clicking OK on the alert made without a callback leaves the earlier index as it was.
		Assert.Equal(1, pressed);

		// Shown over an open alert, the new one still reports when its opening has finished.
		bool finished = false;
		alert.PresentAlertView("First");
		alert.PresentAlertView(() => finished = true, true, false, null, "Second", 1, null, "OK");
		EngineInProcess.Wait(0.5f);
		Assert.True(finished);
		Assert.Equal("Second", alert.textBody.text);
	}
}
