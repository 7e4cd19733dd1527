/*
 * Keeps application-wide state in static fields: the current window context, model, view model,
 * view, tree control, selected device index and a symbology dictionary, together with the device
 * routines that act on that state. StartViewModel records the index and pushes the model through a
 * view model. For USB keyboard base stations it then switches the device's mode, refreshes it,
 * normalizes the matching entry in the shared CodeDeviceFactory collection and re-keys that
 * collection. CheckRenumerationWorked compares device strings taken from the view, the current
 * device and a given list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Serilog;
using Aspen.Mvvm.Domain;
using Aspen.Mvvm.ViewModel;
using System.Windows.Threading;
using System.Collections.Generic;
using ResourceLibrary.Brand;

namespace CortexTools3.Services
{
  internal sealed class CortexToolsSingleton
  {
    private const string DOMAINNAME = "CortexTools3.Domain";
    private const int DOMAINID = 2;
    private const CommunicationMode usbKeyboardBaseStation = CommunicationMode.USB_KEYBOARD_BASE_STATION;
    private const DeviceStatusOptions ready = DeviceStatusOptions.Ready;
    /// <summary>
    /// Each read builds a new object that holds no state. Code that locks on it shares a lock only
    /// by keeping one reference, as TemporaryFilesFolderManager does in its static constructor.
    /// </summary>
    public static CortexToolsSingleton Instance { get => new CortexToolsSingleton(); }

    #region Methods

    private CortexToolsSingleton()
    {
    }

    static CortexToolsSingleton()
    {
    }

    #endregion Methods

    #region Fields

    /// <summary>
    /// Changes only through the Context setter's checks and is null until a matching domain is
    /// assigned.
    /// </summary>
    static AppDomain domainContext;
    static MainWindowCurrentContext context = 0;
    /// <summary>
    /// Starts as an empty ListViewItem model, so CheckRenumerationWorked can read
    /// CurrentModel.SubContext before SetModelThroughViewModel has run.
    /// </summary>
    static IModel currentModel = new Aspen.Mvvm.Model.ListViewItem();
    static IViewModelNotifier currentViewModel = null;
    static Window currentView = null;
    static int currentSelectedIndex = 0;

    #endregion Fields

    #region Properties

    public static AppDomain Context
    {
      get { return domainContext; }
      set
      {
        // Null or the domain already held is ignored. Any other domain is accepted only if its
        // friendly name is DOMAINNAME, its Id is DOMAINID and its evidence holds exactly three
        // items. A rejected value leaves the previous domain in place without any error.
        if (value == null || domainContext == value)
          return;

        if (value.FriendlyName != null && value.FriendlyName.Equals(DOMAINNAME) && value.Id == DOMAINID && value.Evidence.Count.Equals(3))
          domainContext = value;
      }
    }

    public static MainWindowCurrentContext CurrentContext { get => context; internal set => context = value; }
    public static IModel CurrentModel { get => currentModel; internal set => currentModel = value; }
    public static Window CurrentView { get => currentView; internal set => currentView = value; }
    public static IViewModelNotifier CurrentViewModel { get => currentViewModel; internal set => currentViewModel = value; }
    public static TreeView CurrentControl { get => selectedTree; internal set => selectedTree = value; }
    /// <summary>
    /// Writes through this property have no effect; only StartViewModel changes the index.
    /// </summary>
    public static int CurrentIndex { get => currentSelectedIndex; private set { } }
    /// <summary>
    /// Built when the class is first touched, so that first access must be on an STA thread, as WPF
    /// controls require.
    /// </summary>
    private static TreeView selectedTree = new TreeView();

    public static readonly string CodeNameRule = ".codeRules.";

    #endregion

    #region Internal Methods

    /// <summary>
    /// Returns false only when both checks succeed: the current device's DeviceInfo appears in
    /// deviceList, and so does the view's selected device. In every other case, including an empty
    /// list, it returns true.
    /// </summary>
    internal static bool CheckRenumerationWorked(object dataContext, CodeDevice selectedDeviceFromView, List<CodeDevice> deviceList)
    {
      bool WorksAndWasRenamed = true;
      string CurrentSelectedDevice = string.Empty;
      string CurrentDeviceOnModel = string.Empty;

      CodeDevice currentSingleDevice = CurrentDeviceSingleton.Single;

      if (currentSingleDevice != null)
        CurrentSelectedDevice = currentSingleDevice.DeviceInfo;

      IViewModelNotifier ViewModel = CurrentViewModel;
      // With no stored view model, a dataContext that is an IViewModelNotifier is adopted, and the
      // model's empty SubContext is seeded with the current device.
      if (ViewModel == null)
        if (dataContext != null && dataContext is IViewModelNotifier)
        {
          CurrentViewModel = dataContext as IViewModelNotifier;
          if (CurrentModel.SubContext == null)
            CurrentModel.SubContext = currentSingleDevice;
        }
      // When the view passes no device, CurrentDeviceOnModel stays empty and still matches any
      // list entry whose DeviceInfo is empty.
      if (selectedDeviceFromView != null && !string.IsNullOrEmpty(selectedDeviceFromView.DeviceInfo))
        CurrentDeviceOnModel = selectedDeviceFromView.DeviceInfo;

      Dictionary<string, CodeDevice> currentDevices = CodeDeviceFactory.GetDeviceCollection;

      bool ConfirmDeviceExists = false;
      bool WasChangedFromCollection = false;
      bool WasChangedFromModel = false;
      string ModeInString = string.Empty;

      // A null deviceList throws NullReferenceException here.
      foreach (CodeDevice deviceFromDictionary in deviceList)
      {
        #region Confirm Device on the list was updated --- From View

        if (CurrentDeviceOnModel == deviceFromDictionary.DeviceInfo)
        {
          ConfirmDeviceExists = true;
          if (CurrentDeviceOnModel.IndexOf("<devHandle>") > 0 && CurrentDeviceOnModel.IndexOf("</devHandle>") == CurrentDeviceOnModel.Length - 21)
          {
            string switchHandle = CurrentDeviceOnModel.Substring(CurrentDeviceOnModel.IndexOf("<devHandle>") + "<devHandle>".Length, CurrentDeviceOnModel.IndexOf("</devHandle>") - 11 - CurrentDeviceOnModel.IndexOf("<devHandle>"));
          }
          // ModeInString stays empty and Contains("") is always true, so a match with the view's
          // device alone sets WasChangedFromModel.
          if (CurrentSelectedDevice.Contains(ModeInString))
            WasChangedFromModel = true;
        }
        #endregion
        #region Device to Device comparison

        if (CurrentSelectedDevice == deviceFromDictionary.DeviceInfo)
          WasChangedFromCollection = true;
        #endregion
      }
      // For example, when both strings are found in the list, result is true and the method
      // returns false.
      bool result = WasChangedFromCollection && WasChangedFromModel;
      WorksAndWasRenamed = !result;
      return WorksAndWasRenamed;
    }

    internal static void StartViewModel(IModel modelToUse, CodeDevice device, int devSelectedIndex)
    {
      // The index is recorded before any null check, so it changes even when nothing else happens.
      currentSelectedIndex = devSelectedIndex;
      if (device != null && modelToUse != null)
      {
        // A null CurrentViewModel makes SetModelThroughViewModel use a temporary
        // MainWindowViewModel.
        SetModelThroughViewModel(modelToUse, device, CurrentViewModel);
      }
      if (device == null)
        return;
      // Base-station handling runs only once a view has been registered.
      if (CurrentView == null)
        return;
      if(device.DeviceType == usbKeyboardBaseStation)
      {
        SetCurrentDeviceAsUsbKeyboardBaseStation(device);
      }
    }

    internal static void SetCurrentDeviceAsUsbKeyboardBaseStation(CodeDevice selectedDevice)
    {
      #region Get all current devices
      Dictionary<string, CodeDevice> currentDevices = CodeDeviceFactory.GetDeviceCollection;
      Dictionary<string, CodeDevice> AllDevices = CodeDeviceFactory.GetDeviceCollection;
      #endregion

      string deviceCode = string.Empty;
      string name = string.Empty;

      CodeDevice itemToReplace = null;
      // Nothing changes unless the device is selected and CodeDeviceFactory returns a comm object
      // for its DeviceInfo.
      if (selectedDevice.IsSelected)
      {
        ICodeDeviceComm codeCtrlComm = CodeDeviceFactory.GetCodeExistingDeviceCommObj(selectedDevice.DeviceInfo);
        if (codeCtrlComm == null) return;
        // With a serial number the name becomes RawDeviceName + " ID:" + serial. It then can no
        // longer equal "USB HID ID:", so the next branch runs only for devices with an empty
        // serial whose name already reads that way.
        if (!string.IsNullOrEmpty(selectedDevice.SerialNumber))
          selectedDevice.DeviceName = selectedDevice.RawDeviceName + " ID:" + selectedDevice.SerialNumber;

          // The comm object must be a CodeDevice; otherwise each as-cast below yields null and the
          // calls throw NullReferenceException.
          if (("USB HID ID:" == selectedDevice.DeviceName) && selectedDevice.InUse &&
            selectedDevice.DeviceType == CommunicationMode.USB_KEYBOARD_BASE_STATION)
        {
          (codeCtrlComm as CodeDevice).SwitchMode(false);
          (codeCtrlComm as CodeDevice).RefreshReaderInfo();

          // Finds the first collection entry whose key contains the comm device's code and whose
          // serial equals the comm device's serial.
          foreach (KeyValuePair<string, CodeDevice> item in AllDevices)
          {
            var RawDeviceCode = (codeCtrlComm as CodeDevice).DeviceCode;
            if (!item.Key.Contains(RawDeviceCode)) { continue; }
            else
              if (item.Value.SerialNumber == (codeCtrlComm as CodeDevice).SerialNumber)
            {
              // Fills an empty serial first, so the name built on the next line includes it.
              string iValueToChangeSerial = ChangeEmptyBaseStationSerialNumberToFake(item);

              // Sets type, status and then name on the shared device object; the name is read
              // afterwards into name.
              ChangeToDefaultKeyboardBaseStationName(ChangeToDefaultKeyboardBaseStationStatus(ChangeToDefaultKeyboardBaseStationType(item)));
              deviceCode = RawDeviceCode;
              itemToReplace = selectedDevice;
              name = item.Value.DeviceName;
              break;
            }
          }
        }
        // The match above tests whether a key contains the code, but re-keying requires the exact
        // code to be a key. The selected device is then stored under that code and under the new
        // name; the indexer adds the name key if it is absent.
        if ((deviceCode != string.Empty && currentDevices.ContainsKey(deviceCode) && itemToReplace != null))
        {
          CodeDeviceFactory.GetDeviceCollection[deviceCode] = itemToReplace;
          itemToReplace.DeviceName = name;
          CodeDeviceFactory.GetDeviceCollection[name] = itemToReplace;
        }
      }
    }

    internal static void SetModelThroughViewModel(IModel modelToUse, CodeDevice device, IViewModelNotifier viewModel = null)
    {
      // Sets the device to Ready before the model is applied, whichever view model is used.
      device.DeviceStatus = DeviceStatusOptions.Ready;
      if (viewModel == null)
        viewModel = new MainWindowViewModel();
      viewModel.Model = modelToUse;
      viewModel.UpdateModel(viewModel.Model, new System.Text.StringBuilder());
      CurrentModel = viewModel.Model;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Builds an eight-digit serial from the shared counter. For example, 5 gives "000005" and then
    /// "00000005", 42 gives "00000042", and 123 gives "00000123". Any counter above 999 gives
    /// "00000000". The counter advances only when a serial was generated.
    /// </summary>
    private static string ChangeEmptyBaseStationSerialNumberToFake(KeyValuePair<string, CodeDevice> item)
    {
      string serialNumber = string.Empty;
      if (string.IsNullOrEmpty(item.Value.SerialNumber))
      {
        item.Value.SerialNumber = "00000" + CodeDeviceFactory.temporalCounter;
        if (CodeDeviceFactory.temporalCounter > 999)
          item.Value.SerialNumber = "00000000";
        else if (CodeDeviceFactory.temporalCounter > 99)
          item.Value.SerialNumber = item.Value.SerialNumber;
        else if (CodeDeviceFactory.temporalCounter > 9)
          item.Value.SerialNumber = "0" + item.Value.SerialNumber;
        else
          item.Value.SerialNumber = "00" + item.Value.SerialNumber;
        CodeDeviceFactory.temporalCounter += 1;
        serialNumber = item.Value.SerialNumber;
      }
      else serialNumber = item.Value.SerialNumber;
      return serialNumber;
    }

    /// <summary>
    /// CodeDevice is a reference type, since it is the target of an as-cast, so changes through
    /// item.Value reach the shared device even though the pair is copied. Returning the pair allows
    /// the chained calls above.
    /// </summary>
    private static KeyValuePair<string, CodeDevice> ChangeToDefaultKeyboardBaseStationType(KeyValuePair<string, CodeDevice> item)
    {
      item.Value.DeviceType = CommunicationMode.USB_KEYBOARD_BASE_STATION;
      return item;
    }

    private static KeyValuePair<string, CodeDevice> ChangeToDefaultKeyboardBaseStationStatus(KeyValuePair<string, CodeDevice> item)
    {
      item.Value.DeviceStatus = DeviceStatusOptions.Ready;
      return item;
    }

    private static KeyValuePair<string, CodeDevice> ChangeToDefaultKeyboardBaseStationName(KeyValuePair<string, CodeDevice> item)
    {
      // Falls back to a fixed prefix when the model name or serial is empty. With an empty serial
      // the name ends in " ID:".
      if (!string.IsNullOrEmpty(item.Value.SerialNumber) && !string.IsNullOrEmpty(item.Value.ModelName))
        item.Value.DeviceName = item.Value.ModelName + " ID:" + item.Value.SerialNumber;
      else
        item.Value.DeviceName = "A271 ID:" + item.Value.SerialNumber;
      return item;
    }
    #endregion

    #region Dictionaries
    /// <summary>
    /// Public and mutable; nothing in this class reads or fills it.
    /// </summary>
    public static Dictionary<string, DP8200SymbologyProp> SymbologiesDictionary = new Dictionary<string, DP8200SymbologyProp>();
    #endregion
  }
}
