/// <summary>
/// Data of an allocation row button: the member and the row's checkbox.
/// </summary>
public class AllocationMsg
{
	public Member member;

	public UICheckbox checkSelect;
}
