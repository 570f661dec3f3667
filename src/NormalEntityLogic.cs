/*
 * Serves as the base for entities that remove themselves when a game ends, succeeds or restarts.
 * OnShow subscribes to those events and OnHide removes the same subscriptions, so the handlers run
 * only while the entity is shown. Each handler hides the entity.
 */
using GameFramework.Event;
using System;
using UnityEngine;

namespace DeformedSteelSpider
{
    public class NormalEntityLogic : Entity
    {
        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            GameEntry.Event.Subscribe(GameOverEventArgs.EventId, OnGameOver);
            GameEntry.Event.Subscribe(GameSuccessEventArgs.EventId, OnGameOver);
            GameEntry.Event.Subscribe(RestartGameEventArgs.EventId, OnGameRestart);
            // The success event is subscribed with two handlers, and both of them hide the entity.
            GameEntry.Event.Subscribe(GameSuccessEventArgs.EventId, OnReturnToMenu);
        }

        protected override void OnHide(object userData)
        {
            base.OnHide(userData);
            GameEntry.Event.Unsubscribe(GameOverEventArgs.EventId, OnGameOver);
            GameEntry.Event.Unsubscribe(GameSuccessEventArgs.EventId, OnGameOver);
            GameEntry.Event.Unsubscribe(RestartGameEventArgs.EventId, OnGameRestart);
            GameEntry.Event.Unsubscribe(GameSuccessEventArgs.EventId, OnReturnToMenu);
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
        }

        void OnGameOver(object sender, GameEventArgs e)
        {
            HideEntitySafe();
        }

        void OnReturnToMenu(object sender, GameEventArgs e)
        {
            HideEntitySafe();
        }

        void OnGameRestart(object sender, GameEventArgs e)
        {
            HideEntitySafe();
        }

        protected void HideEntitySafe()
        {
            // Skips the hide when the entity manager no longer has this id.
            if (GameEntry.Entity.HasEntity(Entity.Id))
            {
                GameEntry.Entity.HideEntity(Entity);
            }
        }
    }
}
