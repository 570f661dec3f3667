/*
 * Drives a flying enemy that patrols between random sky points and chases the player once the
 * player climbs above height 35 inside view range. It also rams the player on contact. Patrol and
 * ReturnToPatrol choose the target nextPos, and SetClampNextPos clamps its height to 40–60.
 * OnUpdate then turns toward that target and eases toward it each frame. On death it plays a sound
 * and spawns an explosion effect at its position.
 */
using UnityEngine;

namespace DeformedSteelSpider
{
    public class Aircraft : MonsterBase
    {
        protected override bool IsAircraft => true;

        public override bool IsFlicker => true;

        private Vector3 previousPos;

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            originPos = MonsterData.Position;
            previousPos = originPos;
            CachedTransform.position = originPos;
            gameObject.GetComponent<Collider>().enabled = true;
            isInBattleState = false;
            // Bullet checks this tag, and only objects carrying it take damage from player
            // bullets.
            gameObject.tag = "SkyMonster";
            nextPos = BornPointUtility.GetRandomFlyPoint();
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            if (PlayerTransform == null || IsDead)
            {
                return;
            }
            CachedTransform.LookAt(nextPos);
            // Lerp with factor elapseSeconds*0.4 covers a fixed fraction of the remaining gap each
            // frame, so the aircraft slows as it nears the target. At 0.02 s per frame it covers
            // 0.8% of the gap.
            CachedTransform.position = Vector3.Lerp(CachedTransform.position, nextPos, elapseSeconds * 0.4f);

            if (previousPos == nextPos)
            {
                return;
            }
            previousPos = nextPos;
        }

        protected override void OnHide(object userData)
        {
            base.OnHide(userData);
        }

        protected override void Patrol()
        {
            if (IsDead || PlayerTransform == null)
            {
                return;
            }
            // Battle starts only when the player is both higher than 35 and within ViewableRange.
            // A player at y 36 becomes a target at y 40 after clamping.
            if (PlayerTransform.position.y > 35f && Vector3.Distance(CachedTransform.position,
                 PlayerTransform.position) < MonsterData.ViewableRange)
            {
                isInBattleState = true;
                SetClampNextPos(PlayerTransform.position);
                TryAttack();
            }
            else
            {
                ReturnToPatrol();
            }
        }

        protected override void ReturnToPatrol()
        {
            // The first call after leaving battle sends the aircraft back toward its spawn point.
            // Later calls pick new random sky points.
            if (isInBattleState)
            {
                isInBattleState = false;
                SetClampNextPos(originPos);
                return;
            }
            // A new random point is chosen when the aircraft is within PatrolMinDeviation of its
            // target, or when a building lies ahead.
            if (Vector3.Distance(CachedTransform.position, nextPos) < MonsterData.PatrolMinDeviation)
            {
                SetClampNextPos(BornPointUtility.GetRandomFlyPoint());
            }
            else
            {
                if (HitCollider())
                {
                    SetClampNextPos(BornPointUtility.GetRandomFlyPoint());
                }
            }
        }

        protected override bool HitCollider()
        {
            // Casts 5 units along the facing from just above the pivot and tests only the building
            // layer.
            return Physics.Raycast(CachedTransform.position + Vector3.up * 0.05f, CachedTransform.forward, 5f,
                1 << Constant.Layer.BuildingLayer);
        }

        protected override void OnDead(Entity attacker)
        {
            base.OnDead(attacker);
            Dead();
        }

        private void OnTriggerEnter(Collider co)
        {
            if (co.gameObject.layer.Equals(Constant.Layer.PlayerLayer))
            {
                // The aircraft takes 500 damage itself and deals 30 to the player. Disabling the
                // collider stops repeat hits until OnShow enables it again.
                ApplyDamage(co.GetComponentInParent<Player>(), 500);
                co.GetComponentInParent<Player>().ApplyDamage(this, 30);
                gameObject.GetComponent<Collider>().enabled = false;
            }
        }

        private void Dead()
        {
            GameEntry.Sound.PlaySoundWav(6, null, null);
            var carBoomEffectData = new CarBoomEffectData(GameEntry.Entity.GenerateSerialId(),
                27);
            carBoomEffectData.Position = CachedTransform.position;
            GameEntry.Entity.ShowCarEffect(carBoomEffectData);
        }

        private void SetClampNextPos(Vector3 nextPosition)
        {
            nextPos = nextPosition;
            // Height stays between 40 and 60 whatever point is passed in.
            nextPos.y = Mathf.Clamp(nextPos.y, 40f, 60f);
        }
    }
}
