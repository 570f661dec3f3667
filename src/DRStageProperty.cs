/*
 * Parses one stage-property row into a type id, move speed, kind, description and effect id.
 * Position is not part of the row and is assigned by callers afterwards.
 */
using GameFramework;
using GameFramework.DataTable;
using UnityEngine;

namespace DeformedSteelSpider
{
    public class DRStageProperty : IDataRow
    {
        public int Id
        {
            get;
            private set;
        }
        public int TypeId
        {
            get;
            private set;
        }
        public float MoveSpeed
        {
            get;
            private set;
        }
        public StagePropertyType StagePropertyType
        {
            get;
            private set;
        }
        public string Description
        {
            get;
            private set;
        }
        public int EffectId
        {
            get;
            private set;
        }
       
        /// <summary>
        /// Not parsed, so it stays Vector3.zero until someone sets it through the public setter.
        /// </summary>
        public Vector3 Position
        {
            get;set;
        }

        public void ParseDataRow(string dataRowText)
        {
            // Layout: 0 skipped, Id 1, 2 skipped, TypeId 3, MoveSpeed 4, StagePropertyType 5,
            // Description 6, EffectId 7; rows need eight fields.
            var dataArray = dataRowText.SplitDataRow();
            int index = 0;
            index++;//"Id"
            Id = int.Parse(dataArray[index++]);
            index++;//"CNName"
            TypeId = int.Parse(dataArray[index++]);
            MoveSpeed = float.Parse(dataArray[index++]);
            // The stored integer is mapped onto the StagePropertyType enum by IntConvertToEnum.
            StagePropertyType = int.Parse(dataArray[index++]).IntConvertToEnum<StagePropertyType>();
            Description = dataArray[index++];
            EffectId = int.Parse(dataArray[index]);
        }

        // 请不要删除此代码，因为AOT的原因
        // 这个代码永远不会被执行，但是Mono AOT编译的时候会把需要用到的类型捕获
        // 否则使用JIT编译时才会捕获，iOS下会有部分情况报错
        // 如果只有Mono Target时可以保留下列代码，CoreCLR不需要下列代码亦可正常使用
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRStageProperty>();
        }
    }
}
