/*
 * Finds USB-connected machines from registry data that installed drivers leave under
 * HKEY_LOCAL_MACHINE. GetList walks the model subkeys and reads each model's enabled functions,
 * keeping only models with pcfaxrx or pcfaxdriver enabled. It then reads each model's connection
 * key and keeps those whose Interface is USB and whose USBPID value splits into VID and PID. A
 * missing key or value drops the model instead of throwing.
 */
using FaxJournalReport.Models.Command.AtCommands;
using FaxJournalReport.Models.Log;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FaxJournalReport.Models.Communication.USB
{
    /// <summary>
    /// Result of the lookup: a display name and the VID and PID strings taken from the registry.
    /// </summary>
    public class UsbDevice
    {
        public string ModelName { get; }
        public string UsbVid { get; }
        public string UsbPid { get; }

        public UsbDevice(string modelName, string usbVid, string usbPid)
        {
            this.ModelName = modelName;
            this.UsbVid = usbVid;
            this.UsbPid = usbPid;
        }
    }

    /// <summary>
    /// A model's key name paired with the lower-cased names of its enabled functions.
    /// </summary>
    public class InstalledInformation
    {
        public string ModelName { get; }
        public List<string> FunctionList { get; }

        public InstalledInformation(string modelName, List<string> functionList)
        {
            this.ModelName = modelName;
            this.FunctionList = functionList;
        }
    }


    public class UsbDeviceEnumrator
    {

        const string RegistryKeySoftware = @"SOFTWARE";

        // ModelList だが、InstalledInformation にあり、正確に名称取得のための各フォルダ。
        // デバイス名が取得できるかがキモなので、ここをみてデバイスの検出可能性を見極める。
        // Funtionが5つあるので、それぞれの名称を取得すようなデータになっている。
        // Value には有効化無効化のDwordがあるのみ。
        const string RegistryKeyBrotherModelList = @"\Brother\InstalledInformation\ModelList\Brother\";

        // BrMfInfo のパス情報通信手段が保存済みのキー
        const string RegistryKeyBrMfInfo = @"\Brother\Brother MFL-Pro\BrMfInfo\";


        /// <summary>
        /// USB規格で接続された、FAXJournalReportをサポートしている機種の情報を取得する
        /// TWAINのスキャナであれば、インストールするスキャナドライバーにより情報が記録されていれば取得が可能。
        /// スキャナの場合、WIASは保存される先が異なるため、取得できない。
        /// TWAINでも、Windows Photoがインストーラを引っ張ってくるようなドライバ(brstmcmId)有場合は、以下レジストリは保存されていないため、取得できない。
        /// </summary>
        /// <returns></returns>
        public static List<UsbDevice> GetList()
        {
            //SOFTWARE64 では取得できず、SOFTWARE の「/Wow6432Node/」配下
            var subKeyName = RegistryKeySoftware + GetWow6432Path() + RegistryKeyBrotherModelList;
            // On a 64-bit OS the path is SOFTWARE\Wow6432Node followed by the ModelList path; on a
            // 32-bit OS the middle part is empty. A missing key means no matching software is
            // installed, so the list is empty.
            using (var key = Registry.LocalMachine.OpenSubKey(subKeyName))
            {
                // 対象がInstall済みかどうか
                if (key == null)
                {
                    return new List<UsbDevice>();
                }

                // Function names are lower-cased in GetFunctions, so comparing them with
                // lower-cased literals makes the match case-insensitive.
                return key
                // インストールされているモデルのリストを取得する
                .GetSubKeyNames()
                // インストールされているモデルの使用機能の情報を取得する
                .Select(modelName => GetInstalledInformation(modelName))
                // 対象となる機能があるか
                .Where(model => model.FunctionList.Contains("PcFaxRx".ToLower()) || model.FunctionList.Contains("PCFaxDriver".ToLower()))
                // Jounarl対応モデルのUSB情報を取得
                .Select(model => GetUSBDevice(model))
                .Where(device => device != null)
                .ToList();
            }
        }


        // ModelListから検索し、機能に有効があるものに絞っていく。
        // 機器名が取得できるかが肝
        private static InstalledInformation GetInstalledInformation(string modelName)
        {
            var functionList = UsbDeviceEnumrator.GetFunctions(modelName);
            return new InstalledInformation( modelName, functionList);
        }

        // インストール済みのドライバの情報を読みだす
        private static List<string> GetFunctions(string modelName)
        {
            var subKeyName = RegistryKeySoftware + GetWow6432Path() + RegistryKeyBrotherModelList + modelName;

            using (var regkey = Registry.LocalMachine.OpenSubKey(subKeyName))
            {
                // 対象がInstall済みかどうか
                if (regkey == null)
                {
                    return new List<string>();
                }

                // Non-DWORD values, such as strings, are filtered out before the int cast, so the
                // cast only sees DWORD data; a DWORD of 0 marks a disabled function.
                return regkey
                .GetValueNames()
                // key値が定義されているのは、DwordかDwordで1以外の初期化されている部分のみ抽出（実態は未定義と0である機能は無効）
                .Where(valueName => regkey.GetValueKind(valueName) == RegistryValueKind.DWord)
                .Where(valueName => (int)regkey.GetValue(valueName) != 0)
                .Select(valueName => valueName.ToLower())
                .ToList();
            }
        }

        // モデル情報から、USB特定の値を取り出す
        private static UsbDevice GetUSBDevice(InstalledInformation model)
        {
            var registrykey = RegistryKeySoftware + GetWow6432Path() + RegistryKeyBrMfInfo + model.ModelName;

            using (var key = Registry.LocalMachine.OpenSubKey(registrykey))
            {
                if (key == null)
                {
                    return null;
                }

                // The comparison is exact and case-sensitive; a missing Interface value gives null
                // and also drops the model.
                if (key.GetValue("Interface")?.ToString() != "USB")
                {
                    return null;
                }

                // 値の取り得る値 : USB\VID_1234&PID_5689&MI_01&REV_0116\9&xxxxxxx&0&00
                //                : USB\VID_04F9&PID_0245&MI_04&REV_0101\8&06E2C20&0&0004　　　　　MI_01, 02, 03, 04 あり。
                // 
                // V_1234 が、VID の　5689が、PID
                var vidPid = key.GetValue("USBPID")?.ToString().Replace("USB\\", "");

                if (vidPid == null)
                {
                    return null;
                }

                // Text before the first '&' becomes vid and everything after it becomes pid. For
                // USB\VID_1234&PID_5689&MI_01&REV_0116\9&xxxxxxx&0&00, removing the prefix leaves
                // VID_1234&...; vid is VID_1234 and pid is PID_5689&MI_01&REV_0116\9&xxxxxxx&0&00.
                var vidPidSplitterIndex = vidPid.IndexOf("&");

                if (vidPidSplitterIndex == -1)
                {
                    return null;
                }

                var vid = vidPid.Substring(0, vidPidSplitterIndex);
                var pid = vidPid.Substring(vidPidSplitterIndex + 1);

                // The DeviceName value is used as the display name; without it, the model's key
                // name is used.
                return new UsbDevice(key.GetValue("DeviceName")?.ToString() ?? model.ModelName, vid, pid);
            }
        }

        private static string GetWow6432Path()
        {
            // Tests the OS, not the process, so a 64-bit OS always gets the Wow6432Node segment.
            return  Environment.Is64BitOperatingSystem ? @"\Wow6432Node" : "";
        }


   

    }
}
