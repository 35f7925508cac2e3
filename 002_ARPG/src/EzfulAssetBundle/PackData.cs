using System.Collections.Generic;


namespace EzfulAssetBundle
{
/// <summary>
/// The download units of the bundle list in list order: each Pack entry (its members come down
/// together) and each entry that belongs to no pack.
/// </summary>
public class PackData
{
    public List<Data> dataList = new List<Data>();
}

}   // namespace EzfulAssetBundle
