/// <summary>
/// Footer of the menu scene. Only its enums are used: they size UserStatus.openedMainContentTbl and
/// openedSubContentTbl, which MenuHomeMain indexes by GameData.SEQ_TUTORIAL_CONTENT, so both list the
/// contents in that order.
/// </summary>
public static class MenuFoot {
	public enum MODE {
		NONE,
		EQUIP,
		WAREHOUSE,
		SELL,
		TRAIN,
		EVO,
		ADDON,
		DRUG,
		MAGIC,
		BAR,
		DUN_SINGLE,
		DUN_MULTI,
		DUN_SP,
		DUN_JOIN,
		GACHA,
		CHARA_EDIT,
		BTN_NUM
	}

	public enum REQUEST_TYPE {
		NONE,
		EQUIP,
		WAREHOUSE,
		SELL,
		TRAIN,
		EVO,
		ADDON,
		DRUG,
		MAGIC,
		BAR,
		DUN_SINGLE,
		DUN_MULTI,
		DUN_SP,
		DUN_JOIN,
		GACHA,
		CHARA_EDIT,
		MAX
	}
}
