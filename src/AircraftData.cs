/*
 * Builds aircraft entity data from a monster row; the base constructor fills the same stats, and
 * this one copies them again and picks a new spawn point.
 */
using UnityEngine;

namespace DeformedSteelSpider
{
    public class AircraftData : MonsterData
    {
        public AircraftData(int entityId,DRMonster monsterInfo)
             : base(entityId, monsterInfo) {

            _maxHp= monsterInfo.MaxHp;
            Name = monsterInfo.Name;
            HP = _maxHp;

            MoveSpeed = monsterInfo.MoveSpeed;
            AttackPower = monsterInfo.AttackPower;
            Defense = monsterInfo.Defense;
            AttackCd = monsterInfo.AttackCd;
            ActiveRange = monsterInfo.ActiveRange;
            AttackDistance = monsterInfo.AttackDistance;
            PatrolMinDeviation = monsterInfo.PatrolMinDeviation;
            ViewableRange = monsterInfo.ViewableRange;
            HeadName = monsterInfo.HeadName;

            // The int overload of Random.Range excludes its max, so RangeX 5 gives X in -5..4,
            // replacing the base constructor's position; Y is fixed at RangeY.
            Position = new Vector3(Random.Range(-monsterInfo.RangeX, monsterInfo.RangeX), monsterInfo.RangeY, UnityEngine.Random.Range(-monsterInfo.RangeZ, monsterInfo.RangeZ));

        }
    }
}
