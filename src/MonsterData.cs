/*
 * Builds monster entity data from a monster row, copying its stats and choosing a random spawn
 * point inside the row's bounds.
 */
using UnityEngine;

namespace DeformedSteelSpider
{
    public class MonsterData:AbsMonsterData
    {
        public MonsterData(int entityId, DRMonster monsterInfo)
            : base(entityId, monsterInfo.TypeId, monsterInfo.Camp)
        {

            _maxHp = monsterInfo.MaxHp;
            Name = monsterInfo.Name;
            // HP copies _maxHp, so _maxHp must be assigned first or the monster starts with 0 HP.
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

            // The int overload of Random.Range excludes its max: RangeZ 3 yields Z in -3..2.
            Position = new Vector3(Random.Range(-monsterInfo.RangeX, monsterInfo.RangeX), monsterInfo.RangeY, Random.Range(-monsterInfo.RangeZ, monsterInfo.RangeZ));

        }
    }
}
