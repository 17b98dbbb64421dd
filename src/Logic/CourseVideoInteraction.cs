/*
 * A course module whose Display, Redisplay, Freeze and Hiding overrides each only call the base
 * implementation, so its lifecycle behaves exactly as CourseModuleBase defines it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using XLua;

namespace Logic
{
    public class CourseVideoInteraction : CourseModuleBase
    {
        public CourseVideoInteraction()
        {
        }
        
        public override void Display()
        {
            base.Display();
        }

        public override void Redisplay()
        {
            base.Redisplay();
        }

        public override void Freeze()
        {
            base.Freeze();
        }

        public override void Hiding()
        {
            base.Hiding();
        }
    }
}
