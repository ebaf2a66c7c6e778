/*
 * Shows a plugin's license check result in an Avalonia view, and lets the user export this
 * machine's registration data or import a license file. The constructor stores the public key, the
 * machine UUID and the plugin id, then copies a LicenseCheckInfo into observable properties
 * through Reload. Importing copies the chosen file next to the application as run.kh. It then
 * checks that copy with LicenseUtil.CheckInfo against the stored plugin id and key, and reloads
 * the properties from the new result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Platform.Storage;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalvoZo.Base.Helpers;

namespace JalvoZo.Base.LicensesUnit;

public partial class LicenseViewModel:ObservableValidator
{
    private string _publicKey;
       
    [ObservableProperty]
    private bool _IsSuccess;

    [ObservableProperty] 
    private string _MsgInfo;

    /// <summary>
    /// A change to SysUUID or SysPluginId also raises change notification for QCoreData, because
    /// that string is built from both.
    /// </summary>
    [NotifyPropertyChangedFor(nameof(QCoreData))]
    [ObservableProperty] 
    private string _SysUUID;

    [NotifyPropertyChangedFor(nameof(QCoreData))]
    [ObservableProperty] 
    private string _SysPluginId;

    [ObservableProperty] 
    private string _PluginId;

    [ObservableProperty] 
    private string _UUID;

    [ObservableProperty] 
    private LicenseScopeEnum _Scope;

    [ObservableProperty] 
    private string _ExpirationDate;

    [ObservableProperty] 
    private string _UpdateEnDateTime;
    
    [ObservableProperty] 
    private string _Signature;

    public LicenseViewModel(LicenseCheckInfo checkInfo, string pluginId,string publicKey)
    {
        _publicKey = publicKey;
        SysUUID = PlatformHelpers.GetUUID();
        SysPluginId = pluginId;
        
        Reload(checkInfo);
    }

    private void Reload(LicenseCheckInfo checkInfo)
    {
        // Only CheckState.Success counts as success; any other code leaves IsSuccess false while
        // its message is still shown.
        IsSuccess = checkInfo.Code == CheckState.Success;
        MsgInfo = checkInfo.Message;
        // Without LicenseInfo the license fields keep their earlier values, so a failed import
        // leaves the last loaded details on screen.
        if (checkInfo.LicenseInfo != null)
        {
            PluginId = checkInfo.LicenseInfo.PluginId;
            UUID = checkInfo.LicenseInfo.UUID;
            Scope = checkInfo.LicenseInfo.Scope;
            ExpirationDate = checkInfo.LicenseInfo.ExpirationDate.ToString("yyyy-MM-dd HH:mm:ss");
            UpdateEnDateTime = checkInfo.LicenseInfo.UpdateEnDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            Signature = checkInfo.LicenseInfo.Signature;
        }
    }

    /// <summary>
    /// The doubled braces become literal braces, so plugin "p1" and UUID "u1" give { "PluginId":
    /// "p1", "UUID": "u1"}.
    /// </summary>
    public string QCoreData => $"{{ \"PluginId\": \"{SysPluginId}\", \"UUID\": \"{SysUUID}\"}}";
   
    
    [RelayCommand]
    public async void SaveRegInfo()
    {
        
        var main= ApplicationLifetimeHelper.GetMainWindow(Application.Current!.ApplicationLifetime!);
        var topLevel = TopLevel.GetTopLevel(main!);
        var storageProvider = topLevel!.StorageProvider;
        var resultFile = await storageProvider!.SaveFilePickerAsync(new FilePickerSaveOptions
        {
            Title = "保存文件",
            SuggestedFileName = "reginfo.json",
            FileTypeChoices=new List<FilePickerFileType>(){FilePickerFileTypes.TextPlain},
            ShowOverwritePrompt = true, 
        });
        
        // A cancelled dialog returns null, and nothing is written.
        if (resultFile == null) return;
        // Only the local path is kept; the picker item is disposed before LicenseUtil writes to
        // that path itself.
        string? path = resultFile.Path.LocalPath;
        resultFile.Dispose();
        
        LicenseUtil.SaveRegInfo(SysPluginId,SysUUID,path);
    }
    
    [RelayCommand]
    public async void OpenAndCopyRegInfo()
    {
        var main = ApplicationLifetimeHelper.GetMainWindow(Application.Current!.ApplicationLifetime!);
        var topLevel = TopLevel.GetTopLevel(main!);
        var storageProvider = topLevel!.StorageProvider;
        var khFileType = new FilePickerFileType("注册许可文件")
        {
            Patterns = new[] { "*.kh" },
            AppleUniformTypeIdentifiers = new[] { "public.data" },
            MimeTypes = new[] { "application/octet-stream" }
        };
        var resultFiles = await storageProvider!.OpenFilePickerAsync(new FilePickerOpenOptions
        {
            Title = "选择注册信息文件",
            AllowMultiple = false,
            FileTypeFilter = new[] { khFileType }
        });
        
        // The picker allows one file, so only the first entry is used; an empty result means the
        // dialog was cancelled.
        if (resultFiles == null || resultFiles.Count == 0) return;
        
        var selectedFile = resultFiles[0];
        string? sourcePath = selectedFile.Path.LocalPath;
        selectedFile.Dispose();
        
        // The license is always stored as run.kh in the application base directory, and the copy
        // replaces any earlier file there.
        var newpath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "run.kh");
        string? dir = Path.GetDirectoryName(newpath);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            Directory.CreateDirectory(dir);
        
        File.Copy(sourcePath, newpath, overwrite: true);
        
        
        // Checks the copied file rather than the source, using the plugin id and public key given
        // to the constructor.
        var checkInfo=LicenseUtil.CheckInfo(newpath, SysPluginId, _publicKey);
        
        Reload(checkInfo);
    }
}
