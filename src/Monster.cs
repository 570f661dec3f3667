/*
 * Sets up a regular monster on show by initialising its animator with the MonsterAnimation type
 * and applying its speed.
 */
using GameFramework;
using GameFramework.Event;
using UnityEngine;
using Constant = DeformedSteelSpider.Constant;

namespace DeformedSteelSpider
{
    public class Monster : MonsterBase
    {
        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            InitAnimatorInfo<MonsterAnimation>();
            SetSpeed();
        }
    }
}
