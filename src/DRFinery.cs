/*
 * Parses one store-item row into the base class's texture, sprite, coin and type properties.
 */
using GameFramework;
using GameFramework.DataTable;

namespace DeformedSteelSpider
{
    public class DRFinery : DRStoreItemBase
    {
        public override void ParseDataRow(string dataRowText)
        {
            // Column 0 is skipped, Id is read from 1, column 2 is skipped, then texture, metallic
            // texture, sprite, coin and type come from 3 to 7, so rows need eight fields.
            string[] dataArray = dataRowText.SplitDataRow();
            int index = 0;
            index++;// "Id"
            Id = int.Parse(dataArray[index++]);
            index++;//"CNName"
            TextureName = dataArray[index++];
            MetallicTextureName = dataArray[index++];
            SpriteName = dataArray[index++];
            Coin = int.Parse(dataArray[index++]);
            StoreItemType = int.Parse(dataArray[index++]).IntConvertToEnum<StoreItemType>();
        }

        // 请不要删除此代码，因为AOT的原因
        // 这个代码永远不会被执行，但是Mono AOT编译的时候会把需要用到的类型捕获
        // 否则使用JIT编译时才会捕获，iOS下会有部分情况报错
        // 如果只有Mono Target时可以保留下列代码，CoreCLR不需要下列代码亦可正常使用
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRFinery>();
        }
    }
}
