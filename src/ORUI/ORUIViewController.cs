/*
 * Base for singleton windows. Presenting marks the view open, activates and registers it, then
 * runs OnViewControllerOpened and an optional animation. Closing unregisters it, deactivates it
 * and sets isClosed, which ORSingletonBase.Instance reads to rebuild views marked
 * buildAgainWhenClosed.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace ORUI
{
    public class ORUIViewController<T> : ORSingletonBase<T> where T : ORUIViewController<T>
    {
        public virtual void PresentViewController()
        {
            PresentViewController(null, null);
        }

        /// <summary>
        /// Activates the view, registers it and calls OnViewControllerOpened, then runs the
        /// animation (given the finished callback) or the callback.
        /// </summary>
        public void PresentViewController(Action<Action> animation, Action finished)
        {
            if (ORUIManager.IsPresented(this))
            {
                // Presenting a view that is already open neither reopens nor animates it; by
                // default only finished runs.
                AlreadyPresentedDefaultBehaviour(animation != null, finished);
                return;
            }
            isClosed = false;
            gameObject.SetActive(true);
            ORUIManager.Register(this);
            OnViewControllerOpened();
            if (animation != null)
            {
                animation(finished);
            }
            else if (finished != null)
            {
                finished();
            }
        }

        /// <summary>
        /// Fits the animation argument of PresentViewController: it scales from zero to full size
        /// over 0.25 s, then calls done.
        /// </summary>
        public void AnimateViewController(Action done)
        {
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, 0.25f).OnComplete(() => { if (done != null) done(); });
        }

        public virtual void CloseViewController(bool withAnimation)
        {
            ORUIManager.Unregister(this);
            OnViewControllerClosed();
            gameObject.SetActive(false);
            // Set last, once the object is inactive; the next Instance read may then destroy and
            // rebuild this view.
            isClosed = true;
        }

        public void CloseViewController()
        {
            CloseViewController(false);
        }

        protected virtual void OnViewControllerOpened()
        {
        }

        protected virtual void OnViewControllerClosed()
        {
        }

        protected virtual void AlreadyPresentedDefaultBehaviour(bool withAnimation, Action callback)
        {
            if (callback != null)
            {
                callback();
            }
        }
    }
}
