/*
 * Declares four contact tree item kinds, valued 0 to 3.
 */
namespace MailChat
{
	public enum ContactTreeViewItemType
	{
		/// <summary>
		/// Zero, so unset values read as None.
		/// </summary>
		None,
		Company,
		Mail,
		Group
	}
}
