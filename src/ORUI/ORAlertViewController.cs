/*
 * Shows a modal alert with a body text, an optional title and up to four buttons. The shorter
 * PresentAlertView overloads fill in defaults and forward down to the longest one. That method
 * closes an alert already on screen and calls itself again. Otherwise it presents the view, sets
 * the texts and rebuilds the buttons: masterButtonPrefab serves as the first button and is cloned
 * for the rest. The clones are kept in createdButtons so the next call can destroy them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace ORUI
{
    public class ORAlertViewController : ORUIViewController<ORAlertViewController>
    {
        public string defaultButtonTitle = "OK";
        public Text textBody;
        public Text windowTitleLabel;
        public Button masterButtonPrefab;
        public Button closeBtn;
        /// <summary>
        /// Clones made for the buttons after the first; they are destroyed when the next alert sets
        /// up its buttons.
        /// </summary>
        List<Button> createdButtons = new List<Button>();

        public override string ResourceName
        {
            get
            {
                return "AlertViewController";
            }
        }

        protected override void OnViewControllerOpened()
        {
            base.OnViewControllerOpened();
        }

        protected override void OnViewControllerClosed()
        {
            base.OnViewControllerClosed();
        }

        /// <summary>
        /// Only logs; an alert that is already shown is handled by PresentAlertView closing it
        /// first.
        /// </summary>
        protected override void AlreadyPresentedDefaultBehaviour(bool withAnimation, System.Action callback)
        {
            print("@ORAlertViewController -> AlreadyPresentedDefaultBehaviour");
        }

        public override void CloseViewController(bool withAnimation)
        {
            base.CloseViewController(withAnimation);
        }

        public void PresentAlertView(string message)
        {
            PresentAlertView(message, defaultButtonTitle);
        }

        public void PresentAlertView(string message, string buttonTitle)
        {
            PresentAlertView(message, buttonTitle, null);
        }

        public void PresentAlertView(string message, string buttonTitle, string windowTitle)
        {           
            // Becomes a single button titled buttonTitle.
            PresentAlertView(message, 1, windowTitle, buttonTitle);
        }

        public void PresentAlertView(string message, int buttonCount, string windowTitle, params string[] buttonTitle)
        {
            PresentAlertView(null, message, buttonCount, windowTitle, buttonTitle);
        }

        public void PresentAlertView(System.Action<Button, int> callback, string message, int buttonCount, string windowTitle, params string[] buttonTitle)
        {
            PresentAlertView(true, false, callback, message, buttonCount, windowTitle, buttonTitle);
        }

        public void PresentAlertView(bool forceCanvasCache, bool hideCloseBtn, System.Action<Button, int> callback, string message, int buttonCount, string windowTitle, params string[] buttonTitle)
        {
            PresentAlertView(null, forceCanvasCache, hideCloseBtn, callback, message, buttonCount, windowTitle, buttonTitle);
        }

        public void PresentAlertView(
            System.Action finishedCallback, 
            bool forceCanvasCache, 
            bool hideCloseBtn, 
            System.Action<Button, int> callback, 
            string message, 
            int buttonCount, 
            string windowTitle, 
            params string[] buttonTitle)
        {
            

            // An alert already on screen is closed without animation and the request replayed, so
            // the new content replaces the shown alert.
            if (ORUIManager.IsViewControllerTypePresent<ORAlertViewController>())
            {
                print("RECURSION");
                CloseViewController(false);
                PresentAlertView(finishedCallback, forceCanvasCache, hideCloseBtn, callback, message, buttonCount, windowTitle, buttonTitle);
                return;
            }

            if (finishedCallback == null)
            {
                PresentViewController();
            }
            else
            {
                PresentViewController(AnimateViewController, finishedCallback);
            }

            closeBtn.gameObject.SetActive(!hideCloseBtn);

            // Counts above 4 become 4 and negatives become 0; for example 6 buttons with six
            // titles gives four buttons plus the title-count warning below.
            buttonCount = Mathf.Clamp(buttonCount, 0, 4);

            {
                textBody.text = message;

                // A null title leaves the label showing its previous text.
                if (windowTitle != null)
                {
                    windowTitleLabel.text = windowTitle;
                }

                //reset button if dirty, dropping the listeners of the previous alert
                masterButtonPrefab.onClick.RemoveAllListeners();
                // A previous zero-button alert may have hidden the first button, so it is shown
                // again before the count is checked.
                if (!masterButtonPrefab.gameObject.activeSelf)
                {
                    masterButtonPrefab.gameObject.SetActive(true);
                }

                // Zero hides the first button, and the loop below creates none.
                if (buttonCount == 0)
                {
                    masterButtonPrefab.gameObject.SetActive(false);
                }
                else //Default action for one button AKA, close alert
                if (buttonCount == 1)
                {
                    // A single button closes with animation; a callback, if given, adds a second
                    // listener that closes without animation.
                    masterButtonPrefab.onClick.AddListener(() =>
                    {
                        CloseViewController(true);
                    });
                }

                if (buttonTitle != null && buttonTitle.Length != buttonCount)
                {
                    Debug.LogWarning("You didn't provide title for the same count of buttons you initialized!");
                }

                //Destroy buttons dat were created before
                if (createdButtons.Count > 0)
                {
                    foreach (var b in createdButtons)
                    {
                        Destroy(b.gameObject);
                    }
                    createdButtons = new List<Button>();
                }
                

                // Index 0 is the existing button; later indexes are clones parented beside it with
                // local layout kept, not world position.
                Button[] buttons = new Button[buttonCount];

                for (int i = 0; i < buttonCount; i++)
                {
                    if (i == 0)
                    {
                        buttons[i] = masterButtonPrefab;
                    }
                    else
                    {
                        buttons[i] = Instantiate(masterButtonPrefab);
                        createdButtons.Add(buttons[i]);
                        buttons[i].transform.SetParent(masterButtonPrefab.transform.parent, false);
                    }

                    // Missing or null titles fall back to defaultButtonTitle; for example three
                    // buttons with titles {"Yes"} show Yes, OK, OK.
                    if (buttonTitle.Length > i && buttonTitle[i] != null)
                    {
                        buttons[i].GetComponentInChildren<Text>().text = buttonTitle[i];
                    }
                    else
                    {
                        buttons[i].GetComponentInChildren<Text>().text = defaultButtonTitle;
                    }

                    if (callback != null)
                    {
                        Button btn = buttons[i];
                        // Copies captured per iteration, so each listener reports its own button
                        // and index.
                        int btnIndex = i;
                        UnityEngine.Events.UnityAction del = null;
                        del = () =>
                        {
                            callback(btn, btnIndex);
                            CloseViewController(false);
                            // The listener removes itself after it runs, so a button reused by a
                            // later alert does not fire this callback again.
                            btn.onClick.RemoveListener(del);
                        };
                        btn.onClick.AddListener(del);
                    }
                }
            }
        }
    }
}
