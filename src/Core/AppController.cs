/*
 * Connects the Windows form (gui) with the rest of the program. LoadApplication reads device,
 * profile and program settings XML files from the folder gui.GetLastFolder() reports, and the
 * other methods then answer the form's requests. Conversions run one at a time: conversionJob
 * holds the running EncodingJob and is null when idle, while further files wait in conversionQueue
 * until StartNextConversion takes the head. Profiles are kept in memory under device|name keys,
 * and each change is also written back to that device's XML file. Downloads, library listings, and
 * moves, renames and deletes are built here as path lists and handed to gui, after which the
 * affected library is reloaded.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Zalnetra.Settings;
using Zalnetra.Conversion.Video;
using Zalnetra.XML.RootTypes;
using System.IO;
using Zalnetra.ShellProcess;
using Zalnetra.Conversion.Video.EncoderFlows;
using System.Windows.Forms;
using Zalnetra.Download;
using Zalnetra.Download.Web;
using Zalnetra.Library.Video;
using Zalnetra.CommandLine;
using Zalnetra.CommandLine.ToolItems.Tools;

namespace Zalnetra.Core
{
    class AppController
    {
        ConversionBridge gui; // Windows Application Instance
        AppSettings guiSettings; // Program Settings Object
        /// <summary>
        /// Filled in LoadProfiles for active devices only, then kept in step with the XML files by
        /// AddProfile, RemoveProfile and ReplaceProfile.
        /// </summary>
        Hashtable profiles; // All Profile Hashtable {Key = profileset | profilename}
        /// <summary>
        /// Set by LoadDeviceInformation; on first run LoadSettings passes each of its keys to
        /// DeviceCapabilities.GetSettings.
        /// </summary>
        Hashtable devices; // All Element Hashtable {Key = deviceset}

        /// <summary>
        /// A null conversionJob marks the converter as idle. AddConversion, AddConversions and
        /// QueueConversion start a job directly when it is null and queue the file otherwise.
        /// </summary>
        ProfileList2 conversionQueue; // The Conversion Queue
        EncodingJob conversionJob; // The Conversion Thread that handles one conversion at a time
        Zalnetra.Download.DownloadQueue downloadQueue; // the download wrapper

        /// <summary>
        /// Both libraries are replaced by a new instance on every load, so an index passed back by
        /// the form refers to the list as it stood after the last LoadVideoLibrary or
        /// LoadDeviceLibrary call.
        /// </summary>
        Zalnetra.Library.Video.DownloadQueue videoLibrary; // the library loader
        Zalnetra.Library.Video.DownloadQueue deviceLibrary; // the Device File library

        /// <summary>
        /// Only profiles, conversionQueue and downloadQueue are created here. devices and
        /// guiSettings stay null until LoadApplication runs, so methods that read them need that
        /// call first.
        /// </summary>
        public AppController(ConversionBridge zalnetraGUI) // Constructor that takes the Windows Form
        {
            gui = zalnetraGUI;
            profiles = new Hashtable (); // Create the Hashtable to store profiles above
            conversionQueue = new ProfileList2(); // Create the Conversion Queue
            downloadQueue = new Zalnetra.Download.DownloadQueue(); // Create a download queue
        }

        public void LoadApplication()
        {
            LoadData();
            gui.ResetUi();
        }

        void LoadData()
        {
            // The order matters: LoadProfiles reads devices.Count and LoadSettings walks
            // devices.Keys on first run, so devices must be set before either of them runs.
            LoadDeviceInformation(); // List xml files, then ask for each friendly name for elements
            LoadProfiles(); // Load each xml file to get all profiles
            LoadSettings(); // Load Program Settings, and apply them to the GUI
        }

        void LoadDeviceInformation()
        {

            // A null result is replaced by an empty table below, so the later steps iterate over
            // nothing instead of failing on a null table.
            devices = DeviceList.loadDeviceList(gui.GetLastFolder(), "Settings\\Devices.xml");
            if (devices == null)
            {
                devices = new Hashtable();
                return;
            }   
            DeviceInfo[] deviceArray = new DeviceInfo[devices.Count];
            devices.Values.CopyTo(deviceArray, 0);

            foreach (DeviceInfo elem in deviceArray) // For every device element in this list
            {

                // The icon path is the base folder plus \Icons\ plus the device name plus .ico;
                // for device PSP it ends in \Icons\PSP.ico. When that file is found, the name is
                // passed to gui.ShowError and gui.RemoveLibraryFile.
                if (FileDeleter.FileExists(gui.GetLastFolder() + "\\Icons\\" + elem.GetDeviceName() + ".ico")) // Make the set GUI stuff
                {
                    gui.ShowError(elem.GetDeviceName());
                    gui.RemoveLibraryFile(elem.GetDeviceName());
                }
              
            }

        }



        /// <summary>
        /// Each device's profile file is Profiles\Video\ plus the device name plus .xml under the
        /// base folder. A null table skips only that device.
        /// </summary>
        void LoadProfiles() // For each device, load all of their profiles
        {
            DeviceInfo[] deviceArray = new DeviceInfo[devices.Count];
            devices.Values.CopyTo(deviceArray, 0);

            foreach (DeviceInfo elem in deviceArray) // For every device element in this list
            {
                if (elem.IsActive())
                {
                    Hashtable profileTable = ProfileList.loadProfileList(gui.GetLastFolder(), "Profiles\\Video\\" + elem.GetDeviceName() + ".xml");
                    if (profileTable != null)
                    {
                        EncodingOptions[] profileArray = new EncodingOptions[profileTable.Count];
                        profileTable.Values.CopyTo(profileArray, 0);
                        // Device PSP with profile Low gives the key PSP|Low. Hashtable.Add throws
                        // if the combined key is already present.
                        foreach (EncodingOptions prof in profileArray)
                            profiles.Add(elem.GetDeviceName() + "|" + prof.GetName(), prof);
                    }
                }
            }

        }


        /// <summary>
        /// On first run this fills default output folders under the user's Personal folder, creates
        /// them, clears the first-run flag and saves. On every run it then pushes the settings to
        /// the form.
        /// </summary>
        private void LoadSettings()
        {
           Zalnetra.XML.RootTypes.Settings setting = Zalnetra.XML.RootTypes.Settings.loadSettings(gui.GetLastFolder(), "Settings\\Program.xml"); // Loads all settings in this file
           guiSettings = setting.getSettings();
           if (guiSettings.GetMainSettings().GetFirstRun())
           {
               // Environment.SpecialFolder.Personal resolves to the user's Documents folder on
               // Windows, so each default folder below sits under it.
               String home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
               guiSettings.GetRunSettings().GetDownloadOptionsSettings().SetDownloadFolder(home + "\\Video Downloads");

               guiSettings.GetRunSettings().GetIpodMine().SetFolderMp4(home + "\\Converted Videos\\iPod\\MPEG4");
               guiSettings.GetRunSettings().GetIpodMine().SetFolderH264(home + "\\Converted Videos\\iPod\\H264");

               guiSettings.GetRunSettings().GetIphoneMine().SetFolderMp4(home + "\\Converted Videos\\iPhone\\MPEG4");
               guiSettings.GetRunSettings().GetIphoneMine().SetFolderH264(home + "\\Converted Videos\\iPhone\\H264");

               guiSettings.GetRunSettings().GetApppleTvMine().SetFolderMp4(home + "\\Converted Videos\\AppleTV\\MPEG4");
               guiSettings.GetRunSettings().GetApppleTvMine().SetFolderH264(home + "\\Converted Videos\\AppleTV\\H264");

               guiSettings.GetRunSettings().GetPspMine().SetFolderMp4(home + "\\Converted Videos\\PSP\\MPEG4");
               guiSettings.GetRunSettings().GetPspMine().SetFolderAvc(home + "\\Converted Videos\\PSP\\MPEG4-AVC");
               guiSettings.GetRunSettings().GetPspMine().SetFolderMJpg(home + "\\Converted Videos\\PSP\\MJPEG");
               guiSettings.GetRunSettings().GetPspMine().SetFolderPMP(home + "\\Converted Videos\\PSP\\PMP");
               guiSettings.GetRunSettings().GetPspMine().SetFolderPMPAVC(home + "\\Converted Videos\\PSP\\PMP-AVC");

               guiSettings.GetRunSettings().GetPs3Mine().SetFolderMp1(home + "\\Converted Videos\\PS3\\MPEG1");
               guiSettings.GetRunSettings().GetPs3Mine().SetFolderMp2Ps(home + "\\Converted Videos\\PS3\\MPEG2-PS");
               guiSettings.GetRunSettings().GetPs3Mine().SetFolderMp2Ts(home + "\\Converted Videos\\PS3\\MPEG2-TS");
               guiSettings.GetRunSettings().GetPs3Mine().SetFolderMp4(home + "\\Converted Videos\\PS3\\MPEG4");
               guiSettings.GetRunSettings().GetPs3Mine().SetFolderAvc(home + "\\Converted Videos\\PS3\\MPEG4-AVC");
               guiSettings.GetRunSettings().GetPs3Mine().SetFolderFlv(home + "\\Converted Videos\\PS3\\FLV");

               guiSettings.GetRunSettings().GetDsMine().SetFolderMp4(home + "\\Converted Videos\\DS\\MPEG4");

               guiSettings.GetRunSettings().GetWiiMine().SetFolderMjpg(home + "\\Converted Videos\\Wii\\MJPEG");
               guiSettings.GetRunSettings().GetWiiMine().SetFolderFlv(home + "\\Converted Videos\\Wii\\FLV");

               guiSettings.GetRunSettings().GetXbox360Mine().SetFolderMp4(home + "\\Converted Videos\\Xbox360\\MPEG4");
               guiSettings.GetRunSettings().GetXbox360Mine().SetFolderH264(home + "\\Converted Videos\\Xbox360\\H264");
               guiSettings.GetRunSettings().GetXbox360Mine().SetFolderMp2Ps(home + "\\Converted Videos\\Xbox360\\MPEG2-PS");
               guiSettings.GetRunSettings().GetXbox360Mine().SetFolderWmv(home + "\\Converted Videos\\Xbox360\\WMV");

               // The setters run first, so guiSettings already holds the new folders when it is
               // passed to GetSettings. Directory.CreateDirectory does nothing for a folder that
               // already exists and also creates missing parents.
               foreach (string device in devices.Keys)
                   foreach (string folder in DeviceCapabilities.GetSettings(device, guiSettings))
                       Directory.CreateDirectory(folder);
               Directory.CreateDirectory(home + "\\Video Downloads");

               // Clearing the flag and saving at once keeps the defaults from being applied again
               // on the next start.
               guiSettings.GetMainSettings().SetFirstRun(false);
               SaveSettings();
               gui.ClearUi();
            }


            gui.LoadSettingsToForm(guiSettings); // Display the General settings to the GUI
            gui.ApplySettingsVisibility(guiSettings);

        }
        public void RunMediaInfoLength(string file)
        {
            // The session object is not stored here; it receives both gui and this controller.
            new ToolSession(gui, this, new FileToolItem("MediaInfo Video Length", file));
        }


        // Generate a Converter
        
        public void StartNextConversion()
        {

            // With nothing queued, this clears conversionJob. That marks the converter as idle, so
            // the next AddConversion starts a job straight away.
            if (conversionQueue.IsEmpty())
            {
                conversionJob = null;
                return;
            }
            
            // The head (index 0) is read before it is removed, so the queue is first in, first
            // out. For example, with A and B queued, A starts and B becomes index 0.
            ConversionJob nextJob = conversionQueue.GetItem(0);
            conversionQueue.RemoveItem(0);

            gui.RefreshView();

            // gui.RefreshView has already run at this point, so the form shows the shortened queue
            // before the new job replaces conversionJob.
            conversionJob = new EncodingJob(gui, this, nextJob);
       }

        /// <summary>
        /// Device and profile are read from the current runtime settings once and passed as
        /// strings. A file that is already queued keeps the values it was given.
        /// </summary>
        public void AddConversion(string file)
        {
            if (conversionJob == null)
                conversionJob = new EncodingJob(gui, this, new ConversionJob(file, guiSettings.GetRunSettings().GetMainRuntimeSettings().GetDevice(), guiSettings.GetRunSettings().GetMainRuntimeSettings().GetProfile())); // Start a new Conversion, and pass it the current queue
            else
            {
                ConversionJob tag = conversionQueue.AddItem(file, guiSettings.GetRunSettings().GetMainRuntimeSettings().GetDevice(), guiSettings.GetRunSettings().GetMainRuntimeSettings().GetProfile());
                // Only queued files go to gui.ShowConversionInfo; a file that starts directly does
                // not.
                gui.ShowConversionInfo(tag);
            }
        }

        /// <summary>
        /// When no job is running, files must hold at least one entry, because files[0] is read.
        /// That first file starts at once and start becomes 1, so it is not queued as well. For
        /// example, with three files and an idle converter, file 0 runs and files 1 and 2 are
        /// queued; with a busy converter all three are queued.
        /// </summary>
        public void AddConversions(string[] files)
        {
            int start = 0;

            if (conversionJob == null)
            {
                conversionJob = new EncodingJob(gui, this, new ConversionJob(files[0], guiSettings.GetRunSettings().GetMainRuntimeSettings().GetDevice(), guiSettings.GetRunSettings().GetMainRuntimeSettings().GetProfile())); // Start a new Conversion, and pass it the current queue
                start = 1;
            }
            for (int x = start; x < files.Length; x++)
            {
                ConversionJob tag = conversionQueue.AddItem(files[x], guiSettings.GetRunSettings().GetMainRuntimeSettings().GetDevice(), guiSettings.GetRunSettings().GetMainRuntimeSettings().GetProfile());
                gui.ShowConversionInfo(tag);
            }
        }
        /// <summary>
        /// Follows the same start-or-queue rule as AddConversion, but the caller gives the output
        /// directory, file name and extension instead of device and profile.
        /// </summary>
        public void QueueConversion(string file, string directory, string filename, string extension)
        {
            if (conversionJob == null)
                conversionJob = new EncodingJob(gui, this, new ConversionJob(file, directory, filename, extension)); // Start a new Conversion, and pass it the current queue
            else
            {
                ConversionJob tag =  conversionQueue.AddItem(file, directory, filename, extension);
                gui.ShowConversionInfo(tag);
            }

        }
        /// <summary>
        /// num indexes the pending queue only. The running job is not in conversionQueue, so this
        /// cannot change it.
        /// </summary>
        public void UpdateQueuedConversion(int num, string directory, string filename, string extension)
        {
            conversionQueue.UpdateItem(num, directory, filename, extension);
        }
        /// <summary>
        /// Use this only while a job runs: conversionJob is dereferenced here without the null
        /// check that SetConverterOption has.
        /// </summary>
        public void CancelCurrentConversion()
        {
            conversionJob.CancelEncoding();
        }

        /// <summary>
        /// Does nothing when idle; otherwise type is passed to the running job through SendInput.
        /// </summary>
        public void SetConverterOption(string type)
        {
            if (conversionJob == null)
                return;
            conversionJob.SendInput(type);
        }

        /// <summary>
        /// Indexes in these queue methods count from the head of the pending queue, which excludes
        /// the running job.
        /// </summary>
        public void RemoveQueuedConversion(int num)
        {
            conversionQueue.RemoveItem(num);
        }
        public void MoveQueuedConversion(int num)
        {
            conversionQueue.MoveUp(num);
        }
        public void PrioritizeQueuedConversion(int num)
        {
            conversionQueue.MoveDown(num);
        }
        

        public bool IsConverterIdle()
        {
            // Both conditions must hold: a running job with an empty queue counts as busy, and so
            // does a queued file with no job.
            if (conversionQueue.IsEmpty() && conversionJob == null)
                return true;
            return false;
        }

        public bool IsWindowBusy()
        {
            // This reports gui.IsActive and has nothing to do with the state of the converter.
            return gui.IsActive();
        }

        // Width & Height GUI Methods
        public void ShowDeviceProfiles(string setname, int selectedindex) // Add the profiles from our hashtable to the GUI
        {
            // All keys are copied and sorted before filtering, so names reach the form ordered by
            // their full device|name key. ArrayList.Sort on strings uses the culture-aware default
            // comparer.
            string[] keys = new string[profiles.Count];
            profiles.Keys.CopyTo(keys, 0);
            ArrayList sorted = new ArrayList();
            sorted.AddRange(keys);
            sorted.Sort();
            keys = (string[])sorted.ToArray(typeof(string)); // Sort and copy into our array

            for (int i = 0; i < profiles.Count; i++) // For every element
            {
                // The pipe in the prefix keeps sets with a shared start apart: setname PSP matches
                // PSP|Low but not PSP2|Low.
                if (keys[i].StartsWith(setname + "|"))
                {
                    string name = ((EncodingOptions)profiles[keys[i]]).GetName(); // Get the name of the current Element
                    // The same selectedindex is passed along with every name.
                    gui.ShowStatus(name, selectedindex); // Add it to the GUI
                }
            }
        }

        // Custom Converter GUI Methods
        public void LoadEncoderFlows()
        {
            // The flow names from EncoderFlowFactory go to gui.AddFiles unchanged.
            string[] flows = EncoderFlowFactory.GetFlowNames();
            gui.AddFiles(flows);
        }

        public void ShowOutputFiles(string device_type)
        {
            // The format list for the device type fills one form list through gui.AddFolders.
            gui.AddFolders(DeviceCapabilities.GetFormats(device_type));
        }

        public void ShowPresetFiles(string device_type, string format)
        {
            // Profiles and levels both depend on device type and format, so they are loaded
            // together.
            gui.AddImages(DeviceCapabilities.GetProfiles(device_type, format));
            gui.AddVideos(DeviceCapabilities.GetLevels(device_type, format));
        }

        /// <summary>
        /// Seven lookups, each keyed by device type, format and profile name, fill seven form
        /// lists. Each result goes to the gui method on the same line.
        /// </summary>
        public void LoadProfileOptions(string device_type, string format, string profile_name) // Used when the profile_name is changed
        {
            gui.AddAudio(DeviceCapabilities.GetRateControls(device_type, format, profile_name));
            gui.AddSubtitles(DeviceCapabilities.GetBitrates(device_type, format, profile_name));
            gui.AddPlaylists(DeviceCapabilities.GetWidths(device_type, format, profile_name));
            gui.AddDirectories(DeviceCapabilities.GetHeights(device_type, format, profile_name));
            gui.AddChapters(DeviceCapabilities.GetFrameRates(device_type, format, profile_name));
            gui.AddTags(DeviceCapabilities.GetAspectRatios(device_type, format, profile_name));
            gui.AddUrls(DeviceCapabilities.GetResolutions(device_type, format, profile_name));
        }

        public void ShowInputFile(string device_type)
        {
            // The audio codec list depends only on the device type.
            gui.AddMetadata(DeviceCapabilities.GetAudioCodecs(device_type));
        }

        /// <summary>
        /// Works like LoadProfileOptions but for audio: the four lookups take a codec name in place
        /// of a format.
        /// </summary>
        public void LoadSecondaryOptions(string device_type, string codec_name, string profile_name)
        {
            gui.AddArchives(DeviceCapabilities.GetAudioRateControls(device_type, codec_name, profile_name));
            gui.AddFonts(DeviceCapabilities.GetAudioBitrates(device_type, codec_name, profile_name));
            gui.AddLinks(DeviceCapabilities.GetAudioChannels(device_type, codec_name, profile_name));
            gui.AddPresets(DeviceCapabilities.GetAudioSampleRates(device_type, codec_name, profile_name));
        }

        /// <summary>
        /// key must be in the device|name form built by LoadProfiles. A missing key makes the
        /// Hashtable indexer return null rather than throw.
        /// </summary>
        public EncodingOptions GetProfile(string key)
        {
            return (EncodingOptions)profiles[key];
        }

        /// <summary>
        /// The in-memory table is keyed by device|name, while the per-device XML table is keyed by
        /// profile name alone, and both are updated. The XML file is read, changed and saved in
        /// full. Hashtable.Remove does nothing when the key is absent.
        /// </summary>
        public void RemoveProfile(string setname, string profilename)
        {
            profiles.Remove(setname + "|" + profilename);
            Hashtable profileTable = ProfileList.loadProfileList(gui.GetLastFolder(), "Profiles\\Video\\" + setname + ".xml");
            profileTable.Remove(profilename);
           ProfileList.saveProfileList(profileTable, gui.GetLastFolder(), "Profiles\\Video\\" + setname + ".xml");
        }
        /// <summary>
        /// profiles.Add runs first and throws on an existing device|name key; in that case the XML
        /// file is not touched.
        /// </summary>
        public void AddProfile(string setname, EncodingOptions profile)
        {
            profiles.Add(setname + "|" + profile.GetName(), profile);
            Hashtable profileTable = ProfileList.loadProfileList(gui.GetLastFolder(), "Profiles\\Video\\" + setname + ".xml");
            profileTable.Add(profile.GetName(), profile);
            ProfileList.saveProfileList(profileTable, gui.GetLastFolder(), "Profiles\\Video\\" + setname + ".xml");
        }
        /// <summary>
        /// Remove followed by Add replaces the entry of that name in the file. Only the XML file is
        /// rewritten here; the profiles table is left as it is.
        /// </summary>
        public void UpdateProfile(string setname, EncodingOptions profile)
        {
            Hashtable profileTable = ProfileList.loadProfileList(gui.GetLastFolder(), "Profiles\\Video\\" + setname + ".xml");
            profileTable.Remove(profile.GetName());
            profileTable.Add(profile.GetName(), profile);
            ProfileList.saveProfileList(profileTable, gui.GetLastFolder(), "Profiles\\Video\\" + setname + ".xml");
        }

        /// <summary>
        /// Renaming Old to New in set PSP removes PSP|Old and adds PSP|New in memory, then removes
        /// Old and adds New in PSP's XML file. If the new key already exists in memory, Add throws
        /// after the old entry has been removed.
        /// </summary>
        public void ReplaceProfile(string setname, string origionalname, EncodingOptions profile)
        {
            profiles.Remove(setname + "|" + origionalname);
            profiles.Add(setname + "|" + profile.GetName(), profile);
            Hashtable profileTable = ProfileList.loadProfileList(gui.GetLastFolder(), "Profiles\\Video\\" + setname + ".xml");
            profileTable.Remove(origionalname);
            profileTable.Add(profile.GetName(), profile);
            ProfileList.saveProfileList(profileTable, gui.GetLastFolder(), "Profiles\\Video\\" + setname + ".xml");
        }

        public bool ValidateProfileInput(string setname, string profilename, string newname, string default_name, string default_name2, string default_name3)
        {
            // These three checks each forward their arguments to DeviceCapabilities in the same
            // order and return its answer.
            return DeviceCapabilities.IsResolutionAllowed(setname, profilename, newname, default_name, default_name2, default_name3); // Static Video Conversion call
        }
        public bool IsProfileValid(string setname, string profilename, string newname)
        {
            return DeviceCapabilities.IsBitrateAllowed(setname, profilename, newname);
        }
        public bool IsPresetAvailable(string setname, string profilename, string newname)
        {
            return DeviceCapabilities.IsAudioCodecAllowed(setname, profilename, newname);
        }
      
        // File download methods
        public void StartDownload(string url, string origionalurl)
        {
            // The item is added to downloadQueue with the current download folder before the
            // downloader is created. Its index therefore exists before any status update for it
            // arrives.
            DownloadItem item = downloadQueue.AddItem(url, guiSettings.GetRunSettings().GetDownloadOptionsSettings().GetDownloadFolder(), origionalurl);
            gui.ShowDownload(item);
            // The WebDownloader receives this controller and the item; the object itself is not
            // kept.
            new WebDownloader(this, item); // start our thread to download the file
           
        }
        // Called by thread to propegate the thread counting information
        public void UpdateDownloadStatus(DownloadItem item)
        {
            // The item's position is looked up on every update, so removals that shift indexes are
            // reflected in the row shown.
            int index = downloadQueue.IndexOfItem(item);
            gui.ShowDownloadAt(index, item);
        }

        // Opening and modifying the library
        public void OpenDownloadFolder(DownloadItem source)
        {
            // Only when auto-convert is on is the file's full path (directory, backslash, file
            // name) passed to gui.ShowLibrary.
            if (guiSettings.GetRunSettings().GetDownloadOptionsSettings().GetAutoConvert())
            {
                gui.ShowLibrary(source.GetDirectory() + "\\" + source.GetFileName());
            }
        }
        public void CancelDownload(int num)
        {
            DownloadItem item = downloadQueue.GetItem(num);
            // Only the status text changes; the item stays in downloadQueue until RemoveDownload
            // removes it by index.
            item.SetStatus("Cancelled");
        }
        public void RemoveDownload(int num)
        {
            downloadQueue.RemoveItemAt(num);
        }


        // File Browser methods
        public void LoadVideoLibrary(string device_type)
        {
            // Lists the files of each output folder of the device. dir_list and ext_list are read
            // in parallel, so ext_list needs at least as many entries as dir_list.
            gui.ClearLibrary();
            videoLibrary = new Zalnetra.Library.Video.DownloadQueue();
            string[] dir_list = DeviceCapabilities.GetSettings(device_type, guiSettings);
            string[] ext_list = DeviceCapabilities.GetFormats(device_type);

            for (int i = 0; i < dir_list.Length; i++)
            {
               
                if (FileDeleter.Exists(dir_list[i])) // Check the directory of this item
                {
                    // A folder is scanned only at its first position, compared by case-sensitive
                    // string equality. For folders A, B, A the third entry is skipped, so no file
                    // is listed twice.
                    if (i > 0)
                    {
                        // If this directory appears already EARLIER in this array, ouput nothing
                        bool isDupe=false;
                        for (int j = 0; j < i; j++)
                            if (dir_list[i] == dir_list[j])
                                isDupe = true;
                        if (isDupe) continue;
                    }

                    // All files are fetched first and then filtered by extension with IsVideoFile.
                    string[] files = FileDeleter.GetAllFiles(dir_list[i]); // Get all files under this directory

                    foreach (string file in files) // For each file in this directory, we need to see if its a good file type (mpg,ts,mp4)
                    {
                        if (IsVideoFile(file))
                        {

                            string[] foldername = FileDeleter.GetParentDirectoryLookslike(file);

                            // foldername holds two parts, the file's size and its last change,
                            // shown beside it.
                            VideoFile _file = videoLibrary.AddItem(file, ext_list[i], foldername[0], foldername[1]);
                            
                                // For PSP, files named M4V… or MAQ… take their displayed name from
                                // the MSV tag title.
                                if (device_type == "PSP")
                                    _file = getMSVTagFileForPSP(file, _file);
                                

                            gui.ShowLibraryItem(_file);
                        }
                    }
                }
                

            }

        }
        private VideoFile getMSVTagFileForPSP(string file, VideoFile _file)
        {
            // Only names starting with M4V or MAQ are read. Any exception while opening or reading
            // the tag is caught, so the item keeps its original name, and the tag object is
            // disposed in finally either way.
            if (_file.GetFileName().StartsWith("M4V") || _file.GetFileName().StartsWith("MAQ"))
            {
                try
                {
                    MsvTagger.MsvTags msvTag = new MsvTagger.MsvTags(file);
                    try
                    {
                        _file.SetFileName(msvTag.GetTagTitle());
                    }
                    catch (MsvTagger.MsvTagNotFoundException)
                    {

                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        msvTag.Dispose();
                    }
                }
                catch (Exception)
                {
                    
                }
            }
            return _file;
        }

        public void LoadDeviceLibrary(string device_type)
        {
            // For PSP, the two MP_ROOT folders are added by LoadPspLibrary whether or not the
            // default folder exists.
            gui.ResetLibrary();
            deviceLibrary = new Zalnetra.Library.Video.DownloadQueue();
            string directory = DeviceCapabilities.GetDefaultSetting(device_type, guiSettings);
            if (!FileDeleter.Exists(directory))
            {
                if (device_type == "PSP")
                    LoadPspLibrary();
                return;
            }

            string[] files = FileDeleter.GetAllFiles(directory);
            foreach (string file in files)
            {
                if (IsVideoFile(file))
                {
                    // Unlike LoadVideoLibrary, the format label here is worked out per file from
                    // its path.
                    string format = DeviceCapabilities.GetFormatFromFile(device_type, file);
                    string[] foldername = FileDeleter.GetParentDirectoryLookslike(file);
                    VideoFile _file = deviceLibrary.AddItem(file, format, foldername[0], foldername[1]);
                    gui.ShowLibraryEntry(_file);
                }
            }

            if (device_type == "PSP")
                LoadPspLibrary();
        }

        public void LoadPspLibrary()
        {
            // Scans MP_ROOT\100MNV01 and MP_ROOT\100ANV01 on the same drive as the PSP default
            // folder.
            string[] formats = new string[] { "MPEG-4", "MPEG-4 AVC" };

            for (int i = 0; i < formats.Length; i++)
            {
                string directory = DeviceCapabilities.GetDefaultSetting("PSP", guiSettings);
                // Substring(0, 3) keeps the drive root: E:\VIDEO becomes E:\ and then
                // E:\MP_ROOT\100MNV01. The default setting must be at least three characters long,
                // or Substring throws.
                directory = directory.Substring(0, 3);
                if (formats[i] == "MPEG-4")
                    directory += "MP_ROOT\\100MNV01";
                if (formats[i] == "MPEG-4 AVC")
                    directory += "MP_ROOT\\100ANV01";

                if (FileDeleter.Exists(directory))
                {
                    string[] files = FileDeleter.GetAllFiles(directory);
                    foreach (string file in files)
                    {
                        if (IsVideoFile(file))
                        {
                            // The label is MPEG-4 when the full path contains M4V
                            // (case-sensitive), otherwise MPEG-4 AVC, whichever of the two folders
                            // is being scanned.
                            string format = "MPEG-4 AVC";
                            if (file.Contains("M4V"))
                                format = "MPEG-4";

                            string[] foldername = FileDeleter.GetParentDirectoryLookslike(file);
                            VideoFile _file = deviceLibrary.AddItem(file, format, foldername[0], foldername[1]);
                            // Uses the same tag lookup as getMSVTagFileForPSP, but for every
                            // listed file, not only M4V or MAQ names. Any failure leaves the
                            // original name in place.
                            try
                            {
                                MsvTagger.MsvTags msvTag = new MsvTagger.MsvTags(file);
                                try
                                {
                                    _file.SetFileName(msvTag.GetTagTitle());
                                }
                                catch (MsvTagger.MsvTagNotFoundException)
                                {
                                }
                                catch (Exception)
                                {
                                }
                                finally
                                {
                                    msvTag.Dispose();
                                }
                            }
                            catch (Exception)
                            {
                            }
                            gui.ShowLibraryEntry(_file);
                        }
                    }
                }
            }
        }

        public bool IsVideoFile(string file)
        {
            // The comparison ignores case, so ".MP4" matches ".mp4".
            file = file.ToLowerInvariant();
            // Six extensions count: clip.MPG is accepted, while clip.mpeg and clip.mkv are not.
            if (file.EndsWith(".mp4"))
                return true;
            if (file.EndsWith(".mpg"))
                return true;
            if (file.EndsWith(".ts"))
                return true;
            if (file.EndsWith(".avi"))
                return true;
            if (file.EndsWith(".flv"))
                return true;
            if (file.EndsWith(".wmv"))
                return true;
            return false;
        }

        public string GetVideoTitle(bool convertedButton, int selected_convertedfilenumber)
        {
            // convertedButton picks deviceLibrary when true and videoLibrary when false. The index
            // refers to that list as last loaded, and the item's full path is returned.
            VideoFile xc;
            if (convertedButton)
                 xc = deviceLibrary.GetItem(selected_convertedfilenumber);
             else
                 xc  = videoLibrary.GetItem(selected_convertedfilenumber);
             return xc.GetPath();
        }

        public void PrepareVideoCopy(bool convertedButton, string device_type, int showing_selectedindex, string newName)
        {
            // Builds rename pairs for one item, hands them to gui.CheckPairs, and then reloads the
            // list the item came from. Outside PSP, D:\v\clip.avi with newName Trip gives the pair
            // clip.avi to Trip.avi in the same folder.
            ArrayList sources = new ArrayList();
            ArrayList destination = new ArrayList();
            VideoFile xc;
           
            if (convertedButton)
                xc = deviceLibrary.GetItem(showing_selectedindex);
            else
                xc = videoLibrary.GetItem(showing_selectedindex);

            string sourceDirectory = FileDeleter.GetParentDirectory(xc.GetPath());

            if (device_type != "PSP")
            {
                string extension = FileDeleter.GetExtension(xc.GetPath());
                sources.Add(xc.GetPath());
                destination.Add(sourceDirectory + "\\" + newName + extension);
            }
            if (device_type == "PSP")
            {
                string fileName = FileDeleter.GetFileNameWithoutExtension(xc.GetPath());
                // PSP files named M4V… or MAQ… are not renamed on disk. The new name is written as
                // the MSV tag title instead, the list is reloaded, and the method returns before
                // CheckPairs.
                if (fileName.StartsWith("M4V") || fileName.StartsWith("MAQ"))
                {
                    string path = xc.GetPath();
                    try
                    {
                        MsvTagger.MsvTags msvTag = new MsvTagger.MsvTags(path);
                        try
                        {
                            msvTag.SetTagTitle(newName);
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            msvTag.Dispose();
                        }
                    }
                    catch (Exception)
                    {
                    }

                    if (convertedButton)
                        LoadDeviceLibrary(device_type);
                    else
                        LoadVideoLibrary(device_type);
                    return;
                }

                // Other PSP files get a fixed .mp4 extension, and the .jpg of the same name goes
                // along: clip.mp4 and clip.jpg become Trip.mp4 and Trip.jpg.
                sources.Add(xc.GetPath());
                destination.Add(sourceDirectory + "\\" + newName + ".mp4");
                sources.Add(sourceDirectory + "\\" + fileName + ".jpg");
                destination.Add(sourceDirectory + "\\" + newName + ".jpg");
            }

            gui.CheckPairs(sources.ToArray(typeof(string)) as string[], destination.ToArray(typeof(string)) as string[]);

            if (convertedButton)
                LoadDeviceLibrary(device_type);
            else
                LoadVideoLibrary(device_type);
        }
        public void DeleteVideos(bool convertedButton, string device_type, int[] conversions)
        {
            // Collects the paths of the selected items, by index in the chosen library, passes
            // them to gui.CheckFiles, and then reloads that library.
            ArrayList bv = new ArrayList();
            for (int i = 0; i < conversions.Length; i++)
            {
                VideoFile xc;

                if (convertedButton)
                    xc = deviceLibrary.GetItem(conversions[i]);
                else
                    xc = videoLibrary.GetItem(conversions[i]);

                bv.Add(xc.GetPath());

                if (device_type == "PSP")
                {
                    string xd = FileDeleter.GetParentDirectory(xc.GetPath());
                    string xe = FileDeleter.GetFileName(xc.GetPath());
                    // The last four characters are cut off, which assumes a dot plus a
                    // three-letter extension: M4V00001.MP4 becomes M4V00001.
                    xe = xe.Substring(0, xe.Length - 4);

                    // M4V and MAQ videos get a .thm companion and others a .jpg. The companion
                    // path is added right after its video.
                    if (xe.StartsWith("M4V") || xe.StartsWith("MAQ"))
                        bv.Add(xd + "\\" + xe + ".thm");
                    else
                        bv.Add(xd + "\\" + xe + ".jpg");
                }
            }
            gui.CheckFiles(bv.ToArray(typeof(string)) as string[]);
            if (convertedButton)
                 LoadDeviceLibrary(device_type);
             else
                 LoadVideoLibrary(device_type);
        }
        public void MoveVideos(bool convertedButton, string original, string movingTo, int[] conversions)
        {
                // Items always come from videoLibrary. ab holds sources and bc destinations in
                // matching order, so entry k of one pairs with entry k of the other. Nothing
                // happens if the target's default folder does not exist.
                ArrayList ab = new ArrayList();
                ArrayList bc = new ArrayList();

                string dv = DeviceCapabilities.GetDefaultSetting(movingTo, guiSettings); // Get the Directory of the Where we are Exporting
                if (!FileDeleter.Exists(dv))
                    return;

                for (int i = 0; i < conversions.Length; i++)
                {

                    VideoFile xc;

                    xc = videoLibrary.GetItem(conversions[i]);

                    ab.Add(xc.GetPath());

                    // Get the exact destination directory
                    string filename = FileDeleter.GetFileName(xc.GetPath());
                    // For targets other than PSP, the file keeps its name inside the default
                    // folder.
                    if (movingTo != "PSP")
                         bc.Add(dv + "\\" + filename);
                      
                      
                    if (movingTo == "PSP")
                    {
                        // dv is reset for each file, so a subfolder chosen for one file does not
                        // carry over to the next. With default E:\VIDEO, M4V00001.MP4 goes to
                        // E:\MP_ROOT\100MNV01, MAQ00001.MP4 goes to E:\MP_ROOT\100ANV01, and any
                        // other name goes to E:\VIDEO.
                        dv = DeviceCapabilities.GetDefaultSetting(movingTo, guiSettings);
                        if (filename.StartsWith("M4V"))
                            dv = dv.Substring(0, 3) + "MP_ROOT\\100MNV01";
                         if (filename.StartsWith("MAQ"))
                            dv = dv.Substring(0, 3) + "MP_ROOT\\100ANV01";
                         
                        // Add the Directory
                        bc.Add(dv + "\\" + filename);

                        string xd = FileDeleter.GetParentDirectory(xc.GetPath());

                        // As in DeleteVideos, cutting the last four characters gives the base name
                        // for the companion file.
                        filename = filename.Substring(0, filename.Length - 4);
                        if (filename.StartsWith("M4V") || filename.StartsWith("MAQ"))
                        {
                            ab.Add(xd + "\\" + filename + ".thm");
                            bc.Add(dv + "\\" + filename + ".thm");                            
                        }
                        else
                        {
                            ab.Add(xd + "\\" + filename + ".jpg");
                            bc.Add(dv + "\\" + filename + ".jpg");
                        }
                           
                        
                    }
                  
                }

                 string[] a = new string[ab.Count];
                 ab.CopyTo(a, 0);
                 string[] b = new string[bc.Count];
                 bc.CopyTo(b, 0);

                 // convertedButton chooses between gui.CheckPairs and gui.ComparePairs for the
                 // same lists. The target device library is always reloaded; the source library is
                 // reloaded only when convertedButton is true.
                 if (convertedButton)
                    gui.CheckPairs(a, b);
                else
                    gui.ComparePairs(a, b);

                if (convertedButton)
                    LoadVideoLibrary(original);
                LoadDeviceLibrary(movingTo);
        }

        public void MoveDeviceVideos(bool convertedButton, string device_from, string original, int[] conversions)
        {
            // Items come from deviceLibrary. Each goes to the output folder for the target type
            // and that item's own format, so items of different formats can land in different
            // folders.
            ArrayList ab = new ArrayList();
            ArrayList bc = new ArrayList();

            string dv = DeviceCapabilities.GetDefaultSetting(device_from, guiSettings); // Get the Directory of the Where we are Exporting
            if (!FileDeleter.Exists(dv))
                return;


            for (int i = 0; i < conversions.Length; i++)
            {

                VideoFile xc;
                xc = deviceLibrary.GetItem(conversions[i]);
                ab.Add(xc.GetPath());
                
                string outPutDir = GetOutputPath(original, xc.GetFormat());
                // Get the exact destination directory
                string filename = FileDeleter.GetFileName(xc.GetPath());
                bc.Add(outPutDir + "\\" + filename);

                // For PSP sources, the .thm or .jpg companion goes to the same output folder as
                // its video.
                if (device_from == "PSP")
                {
                    string xd = FileDeleter.GetParentDirectory(xc.GetPath());

                    filename = filename.Substring(0, filename.Length - 4);
                    if (filename.StartsWith("M4V") || filename.StartsWith("MAQ"))
                    {
                        ab.Add(xd + "\\" + filename + ".thm");
                        bc.Add(outPutDir + "\\" + filename + ".thm");
                    }
                    else
                    {
                        ab.Add(xd + "\\" + filename + ".jpg");
                        bc.Add(outPutDir + "\\" + filename + ".jpg");
                    }


                }

            }

            string[] a = new string[ab.Count];
            ab.CopyTo(a, 0);
            string[] b = new string[bc.Count];
            bc.CopyTo(b, 0);

            if (convertedButton)
                gui.CheckPairs(a, b);
            else
                gui.ComparePairs(a, b);

            // The video library is always reloaded; the device library is reloaded only when
            // convertedButton is true.
            if (convertedButton)
                LoadDeviceLibrary(device_from);
            LoadVideoLibrary(original);
        }

        public void AddToItunes(string file)
        {
            // Like RunMediaInfoLength, this starts a ToolSession that is not stored.
            new ToolSession(gui, this, new NamedFileTool("Add File To iTunes", file));
        }

        public AppSettings GetSettings()
        {
            return guiSettings;
        }

        public void SaveSettings()
        {
           // Writes all of guiSettings to Settings\Program.xml under the base folder, the same
           // file that LoadSettings reads.
           Zalnetra.XML.RootTypes.Settings st = new Zalnetra.XML.RootTypes.Settings(guiSettings); // Create SettingsTag Object to serialize
           Zalnetra.XML.RootTypes.Settings.saveSettings(st, gui.GetLastFolder(), "Settings\\Program.xml");
        }
        public string GetDefaultFormat()
        {
            return guiSettings.GetRunSettings().GetMainRuntimeSettings().GetPriority();
        }

        /// <summary>
        /// The folder the outside programs run in (two-pass encoders write their log there).
        /// </summary>
        public string GetWorkFolder()
        {
            return gui.GetLastFolder();
        }

        public string GetOutputPath(string device_type, string format)
        {
            // MoveDeviceVideos uses this folder as the move destination for each item's format.
            return DeviceCapabilities.GetSetting(device_type, format, guiSettings);
        }
        public bool IsIpodEnabled()
        {
            return guiSettings.GetRunSettings().GetIpodMine().GetAutoItunesAdd();
        }

        public bool IsAppleTvEnabled()
        {
            return guiSettings.GetRunSettings().GetApppleTvMine().GetAutoItunesAdd();
        }

        public bool IsPspEnabled()
        {
            return guiSettings.GetRunSettings().GetPspMine().GetLegacyVideo();
        }

        public string NextPspCounter()
        {
            // Returns the current counter and stores the next one, saving at once so the value
            // survives a restart. A stored 7 returns "7" and leaves 8 behind;
            // gui.UpdateDisplayName gets the updated settings before the save.
            int x = guiSettings.GetRunSettings().GetPspMine().GetChan();
            guiSettings.GetRunSettings().GetPspMine().SetVideoChan(x+1);
            gui.UpdateDisplayName(guiSettings);
            SaveSettings(); // Save our progress!
            return x.ToString();
            
        }
    }



}
