using System;
using ORUI;

/// <summary>
/// Presents an alert: with OK, or with Cancel and a button titled title that runs onConfirm.
/// </summary>
public class WarningWindow
{
    public WarningWindow(string message)
    {
        ORAlertViewController.Instance.PresentAlertView(message);
    }

    public WarningWindow(string message, Action onConfirm, string title)
    {
        ORAlertViewController.Instance.PresentAlertView((b, i) => { if (i == 1) onConfirm(); }, message, 2, title, "Cancel", title);
    }
}
