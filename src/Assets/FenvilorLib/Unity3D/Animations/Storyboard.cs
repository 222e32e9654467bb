/*
 * Runs a group of animations together. Begin initializes every child and enables the board, then
 * each Update ticks the still-enabled children with the frame's delta time. When a frame finds no
 * enabled child, the board raises Completed and destroys this component; Stop destroys it without
 * raising Completed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations
{
	public class Storyboard : MonoBehaviour
	{
		public bool IsEnabled;
        public List<SimpleAnimationBase> Children = new List<SimpleAnimationBase>();

        public event EventHandler Completed;

        protected virtual void OnCompleted()
        {
            // Copying the handler keeps the null check and the call working on the same delegate.
            var handler = Completed;
            if (handler != null) handler(this, System.EventArgs.Empty);
        }

		public void Begin()
		{
		    IsEnabled = true;

            foreach (var anim in Children)
			{
				anim.InitAnimation();
			}
		}

		void Update ()
		{
		    if (!IsEnabled)
		        return;

		    // A child that disables itself during this frame's tick is only seen as finished on
		    // the next frame.
		    var completed = true;

			foreach (var anim in Children)
			{
			    if (anim.IsEnabled)
			    {
			        completed = false;
			        anim.OnTick(Time.deltaTime);
			    }
			}

		    if (completed)
		    {
                IsEnabled = false; 
                OnCompleted();
                
                NGUITools.Destroy(this);
		    }
		}

        public void Stop()
        {
            IsEnabled = false;

            NGUITools.Destroy(this);
        }
	}
}
