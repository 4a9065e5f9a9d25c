/*
 * A ScriptableObject holding one message table per sheet. Every field has the same type, so a
 * lookup chooses a sheet simply by choosing a field.
 */
using UnityEngine;

/// <summary>
/// メッセージ一式（シートごと）. BCR_ParamMessageManagerが参照する.
/// </summary>
public class BCR_ParamMessageList : ScriptableObject
{
	public BCR_List_MessageData	arms;
	public BCR_List_MessageData	bd;
	public BCR_List_MessageData	bdObject;
	public BCR_List_MessageData	bdeMenu;
	public BCR_List_MessageData	location;
	public BCR_List_MessageData	menu;
	public BCR_List_MessageData	system;
	public BCR_List_MessageData	weapon;
	public BCR_List_MessageData	button;
}
