/*
 * Registration scope. AllUsers aliases LocalMachine, so an unset field defaults to both.
 */
namespace LogicNP.EZNamespaceExtensions
{
	public enum NSEVisibility
	{
		LocalMachine,
		CurrentUser,
		AllUsers = LocalMachine,
	}
}
