/*
 * A command that the navigator looks up by Key and runs.
 */
namespace JalvoZo.Base.NavigationUnit;

/// <summary>
/// 导航命令
/// </summary>
public interface INavigationCommand
{
  string Key { get; }

  void Execute(NavigationCommandContext context);
}
