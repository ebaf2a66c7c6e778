using CommunityToolkit.Mvvm.Messaging.Messages;

namespace JalvoZo.Base.PluginUnit;

/// <summary>
/// 传递扩展菜单的变更列表
/// </summary>
/// <param name="value"></param>
public sealed class PluginsChangedNotifications(string value)
    : ValueChangedMessage<string>(value)
{
}
