/// <summary>Master data enums: the factory slots of PlayerData's factory list.</summary>
public class MasterDataTable
{
	public enum FactoryType
	{
		FACTORY_CHEMIST = 0,
		FACTORY_MAGIC = 1,
	}
}
