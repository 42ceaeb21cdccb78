/*
 * Routes calls between the forms and the application controller in both directions. Calls from the
 * forms are mostly handed straight to an AppController method. Profile edits and settings saves
 * first turn form strings into numbers and settings values. Calls going the other way are passed
 * on to the main form, the profile form or the status form. Encoding profiles are looked up with a
 * key built from the device, a pipe and the profile name. The controller is built in the
 * constructor with this object as its callback target, and the application is loaded only when
 * RunQueue runs; the profile form must be attached through SetPlaylist before any list-filling
 * call.
 */
namespace Zalnetra.Core
{
    /// <summary>
    /// This class connects the main form and the profile form
    /// with the application controller.
    /// </summary>
    public class ConversionBridge
    {
        #region Fields
        /// <summary>
        /// The main form passed to the constructor, and only assigned there. Every UI update in the
        /// lower half of the class goes through it, as do the device add and remove calls.
        /// </summary>
        private MainForm m_frmMainForm;
        /// <summary>
        /// Status form set by SetStatusSink. It stays null until then, and ReportStatus checks for
        /// null, so status text sent earlier is dropped.
        /// </summary>
        private FirstRunForm m_eventEmitter;
        /// <summary>
        /// Profile form set by SetPlaylist. The list-filling methods near the end use it without a
        /// null check, so it must be set before the controller fills option lists.
        /// </summary>
        private ProfileForm m_pluginCommands;
        /// <summary>
        /// Controller created in the constructor. Almost every call from the forms is forwarded to
        /// it, and it supplies and saves the settings object that the Save methods change.
        /// </summary>
        private AppController m_pluginLoader;
        #endregion

        #region Constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="mainForm">A reference to the main form.</param>
        public ConversionBridge(MainForm mainForm)
        {
            m_frmMainForm = mainForm;
            // The controller gets this object as its callback target. Creating it here does not
            // load the application; that waits for RunQueue.
            m_pluginLoader = new AppController(this);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// This method starts the application controller.
        /// </summary>
        public void RunQueue()
        {
            // Starting is separate from construction, so the caller can attach forms with
            // SetStatusSink and SetPlaylist between creating this object and calling here.
            m_pluginLoader.LoadApplication();
        }

        /// <summary>
        /// This method sets the form that receives status messages.
        /// </summary>
        /// <param name="eventEmitter"></param>
        public void SetStatusSink(FirstRunForm eventEmitter)
        {
            // Passing null detaches the status form again, because ReportStatus treats null as no
            // status form.
            m_eventEmitter = eventEmitter;
        }

        /// <summary>
        /// This method sets the profile form that receives the option lists.
        /// </summary>
        /// <param name="profileForm"></param>
        public void SetPlaylist(ProfileForm profileForm)
        {
            // Replacing the form sends all later list-filling calls to the new one.
            m_pluginCommands = profileForm;
        }

        /// <summary>
        /// Asks the controller to show the profiles of the given device with mode value 0.
        /// EnqueueSelected and EnqueueLast make the same call with 1 and 2; what each value selects
        /// is decided inside the controller.
        /// </summary>
        public void EnqueueFirst(string device)
        {
            m_pluginLoader.ShowDeviceProfiles(device, 0);
        }

        /// <summary>
        /// Same call as EnqueueFirst with mode value 2.
        /// </summary>
        public void EnqueueLast(string device)
        {
            m_pluginLoader.ShowDeviceProfiles(device, 2);
        }

        /// <summary>
        /// This method passes a status message to the status form, if one is set.
        /// </summary>
        /// <param name="status">The status message.</param>
        public void ReportStatus(string status)
        {
            // Without this check, a status report before SetStatusSink would throw a
            // NullReferenceException; with it, the text is ignored.
            if (m_eventEmitter == null)
            {
                return;
            }

            // Status text is written through the status form's SetDeviceType method.
            m_eventEmitter.SetDeviceType(status);
        }

        /// <summary>
        /// This method stores the PSP as the default device with the default quality, and the PSP settings,
        /// saves them and applies them to the main form.
        /// </summary>
        public void SaveConversionSettings(string sAuthor, string sTitle, bool bShowConversionWindow, string sOutputFilename)
        {
            // All setters below act on the object returned here, and SaveSettings is then called
            // on the same controller.
            Zalnetra.Settings.AppSettings appSettings = m_pluginLoader.GetSettings();

            // The device is fixed to the literal "PSP", whatever the caller chose, and the output
            // file name argument becomes the main runtime profile.
            appSettings.GetRunSettings().GetMainRuntimeSettings().SetDevice("PSP");
            appSettings.GetRunSettings().GetMainRuntimeSettings().SetProfile(sOutputFilename);
            // The title goes into the GetPspMine device folder, the author into the firmware value
            // and the window flag into the legacy video flag. SaveSettingsToForm reads these same
            // three values back onto the form.
            appSettings.GetRunSettings().GetPspMine().SetDeviceFolder(sTitle);
            appSettings.GetRunSettings().GetPspMine().SetFirmware(sAuthor);
            appSettings.GetRunSettings().GetPspMine().SetLegacyVideo(bShowConversionWindow);

            // The form is refreshed only after saving, and from the same settings object that was
            // just saved.
            m_pluginLoader.SaveSettings();

            // SaveSettingsToForm adds the PSP device only when a PSP drive is set.
            SaveSettingsToForm(appSettings);
        }

        /// <summary>
        /// Passes a single file path to the controller's AddConversion; RemoveItems is the array
        /// form of this call.
        /// </summary>
        public void RemoveItem(string filePath)
        {
            m_pluginLoader.AddConversion(filePath);
        }

        /// <summary>
        /// This method passes the dropped files to the application controller.
        /// </summary>
        /// <param name="files">The files that have been dropped on the form.</param>
        public void RemoveItems(string[] files)
        {
            // The array is passed on as given, with no null or empty check here.
            m_pluginLoader.AddConversions(files);
        }

        /// <summary>
        /// Forwards one file with its device, profile name and output path to QueueConversion, with
        /// no checks here.
        /// </summary>
        public void UpdateEntry(string filePath, string device, string profileName, string outputPath)
        {
            m_pluginLoader.QueueConversion(filePath, device, profileName, outputPath);
        }

        /// <summary>
        /// Works like UpdateEntry but addresses an already queued conversion by its queue index,
        /// through UpdateQueuedConversion.
        /// </summary>
        public void UpdateEntryById(int index, string device, string profileName, string outputPath)
        {
            m_pluginLoader.UpdateQueuedConversion(index, device, profileName, outputPath);
        }

        /// <summary>
        /// This method will remove the specified index from the queue.
        /// </summary>
        /// <param name="index">The index to remove.</param>
        public void RemoveAt(int index)
        {
            // The index is passed on with no range check here.
            m_pluginLoader.RemoveQueuedConversion(index);
        }

        /// <summary>
        /// Forwards the queue index unchanged to MoveQueuedConversion.
        /// </summary>
        public void RetryEntry(int index)
        {
            m_pluginLoader.MoveQueuedConversion(index);
        }

        /// <summary>
        /// Forwards the queue index unchanged to PrioritizeQueuedConversion.
        /// </summary>
        public void CancelEntry(int index)
        {
            m_pluginLoader.PrioritizeQueuedConversion(index);
        }

        /// <summary>
        /// Calls CancelCurrentConversion; nothing else in the queue is touched here.
        /// </summary>
        public void ClearAll()
        {
            m_pluginLoader.CancelCurrentConversion();
        }

        /// <summary>
        /// Passes the option text to the controller's SetConverterOption.
        /// </summary>
        public void RemoveKey(string option)
        {
            m_pluginLoader.SetConverterOption(option);
        }

        /// <summary>
        /// Passes the file path to the controller's RunMediaInfoLength.
        /// </summary>
        public void RemoveByName(string filePath)
        {
            m_pluginLoader.RunMediaInfoLength(filePath);
        }

        /// <summary>
        /// Forwards the device and profile name to the controller's RemoveProfile.
        /// </summary>
        public void RenameEntry(string device, string profileName)
        {
            m_pluginLoader.RemoveProfile(device, profileName);
        }

        /// <summary>
        /// This method builds a new encoding profile from the form values
        /// and adds it for the specified device.
        /// </summary>
        public void AddConversion(string device, string originalName, string profileName, string encoderFlow, string position, string duration, string videoCodec, string videoProfile, string videoLevel, string videoEncodeMode, string videoBitrate, string videoQuality, string videoQuantizer, string videoWidth, string videoHeight, string videoAspectRatio, string videoFramerate, bool autoResize, string autoResizeMaxRes, bool autoResizeMod16, bool autoResizeTotalPixels, bool autoFramerate, string cropTop, string cropBottom, string cropLeft, string cropRight, string padTop, string padBottom, string padLeft, string padRight, string videoCli, bool aviSynth, bool aviSynthAutoFps, string aviSynthManualFps, bool aviSynthConvertFps, string bufferSize, string minimumBitrate, string maximumBitrate, string keyframeInterval, string threads, bool cabac, string audioCodec, string audioEncodeMode, string audioBitrate, string audioChannels, string audioSampleRate, string audioVolume, string audioCli)
        {
            // Channel names map to counts: "Mono" gives 1 and "Stereo" gives 2. Any other text,
            // including "Original", leaves 0, which GetChannelLayout turns back into "Original".
            int channelCount = 0;

            if (audioChannels == "Mono")
            {
                channelCount = 1;
            }

            if (audioChannels == "Stereo")
            {
                channelCount = 2;
            }

            // Each of the four "Original" choices becomes "0" so that int.Parse and double.Parse
            // accept it, and 0 is stored in its place. For example, a width of "Original" is
            // stored as 0, and GetAudioBitrate later returns "Original" for it.
            if (videoWidth == "Original")
            {
                videoWidth = "0";
            }

            if (videoHeight == "Original")
            {
                videoHeight = "0";
            }

            if (videoFramerate == "Original")
            {
                videoFramerate = "0";
            }

            if (audioSampleRate == "Original")
            {
                audioSampleRate = "0";
            }

            // Every numeric field is parsed inside this one expression. int.Parse and double.Parse
            // throw FormatException on empty or non-numeric text, and int.Parse throws
            // OverflowException on values out of range, so nothing reaches the controller unless
            // every field parses. Both methods use the current culture, so the decimal separator
            // in quality and framerate values must match it.
            Zalnetra.Conversion.Video.EncodingOptions options = new Zalnetra.Conversion.Video.EncodingOptions(profileName, encoderFlow, int.Parse(position), int.Parse(duration), videoCodec, videoProfile, videoLevel, videoEncodeMode, int.Parse(videoBitrate), double.Parse(videoQuality), int.Parse(videoQuantizer), int.Parse(videoWidth), int.Parse(videoHeight), videoAspectRatio, double.Parse(videoFramerate), autoResize, autoResizeMaxRes, autoResizeMod16, autoResizeTotalPixels, autoFramerate, int.Parse(cropTop), int.Parse(cropBottom), int.Parse(cropLeft), int.Parse(cropRight), int.Parse(padTop), int.Parse(padBottom), int.Parse(padLeft), int.Parse(padRight), videoCli, aviSynth, aviSynthAutoFps, double.Parse(aviSynthManualFps), aviSynthConvertFps, int.Parse(bufferSize), int.Parse(minimumBitrate), int.Parse(maximumBitrate), int.Parse(keyframeInterval), int.Parse(threads), cabac, audioCodec, audioEncodeMode, int.Parse(audioBitrate), channelCount, int.Parse(audioSampleRate), int.Parse(audioVolume), audioCli);

            // The new profile is handed to AddProfile under the given device. HasConversion can be
            // used beforehand to test whether the name is already taken for that device.
            m_pluginLoader.AddProfile(device, options);
        }

        /// <summary>
        /// This method updates an encoding profile from the form values.
        /// If the profile was renamed, the old profile is replaced by a new one.
        /// </summary>
        public void UpdateConversion(string device, string originalName, string profileName, string encoderFlow, string position, string duration, string videoCodec, string videoProfile, string videoLevel, string videoEncodeMode, string videoBitrate, string videoQuality, string videoQuantizer, string videoWidth, string videoHeight, string videoAspectRatio, string videoFramerate, bool autoResize, string autoResizeMaxRes, bool autoResizeMod16, bool autoResizeTotalPixels, bool autoFramerate, string cropTop, string cropBottom, string cropLeft, string cropRight, string padTop, string padBottom, string padLeft, string padRight, string videoCli, bool aviSynth, bool aviSynthAutoFps, string aviSynthManualFps, bool aviSynthConvertFps, string bufferSize, string minimumBitrate, string maximumBitrate, string keyframeInterval, string threads, bool cabac, string audioCodec, string audioEncodeMode, string audioBitrate, string audioChannels, string audioSampleRate, string audioVolume, string audioCli)
        {
            // Applies the same channel mapping and "Original" replacements as AddConversion, so
            // both methods store identical values for identical form input.
            int channelCount = 0;

            if (audioChannels == "Mono")
            {
                channelCount = 1;
            }

            if (audioChannels == "Stereo")
            {
                channelCount = 2;
            }

            if (videoWidth == "Original")
            {
                videoWidth = "0";
            }

            if (videoHeight == "Original")
            {
                videoHeight = "0";
            }

            if (videoFramerate == "Original")
            {
                videoFramerate = "0";
            }

            if (audioSampleRate == "Original")
            {
                audioSampleRate = "0";
            }

            // An unchanged name updates the stored profile, while a changed name builds a new one.
            // For example, "Standard" kept as "Standard" takes this branch; "Standard" renamed to
            // "Standard HQ" skips it and replaces the old entry.
            if (originalName == profileName)
            {
                // The lookup uses the same device|name key as the getters. If no such profile
                // exists the result is null and the Update call below throws
                // NullReferenceException, so the profile must already exist.
                Zalnetra.Conversion.Video.EncodingOptions existing = m_pluginLoader.GetProfile(device + "|" + profileName);
                // Update takes no name, so the profile keeps its name. C# evaluates all arguments
                // before the call, so a parse failure throws before any field of the existing
                // profile changes.
                existing.Update(encoderFlow, int.Parse(position), int.Parse(duration), videoCodec, videoProfile, videoLevel, videoEncodeMode, int.Parse(videoBitrate), double.Parse(videoQuality), int.Parse(videoQuantizer), int.Parse(videoWidth), int.Parse(videoHeight), videoAspectRatio, double.Parse(videoFramerate), autoResize, autoResizeMaxRes, autoResizeMod16, autoResizeTotalPixels, autoFramerate, int.Parse(cropTop), int.Parse(cropBottom), int.Parse(cropLeft), int.Parse(cropRight), int.Parse(padTop), int.Parse(padBottom), int.Parse(padLeft), int.Parse(padRight), videoCli, aviSynth, aviSynthAutoFps, double.Parse(aviSynthManualFps), aviSynthConvertFps, int.Parse(bufferSize), int.Parse(minimumBitrate), int.Parse(maximumBitrate), int.Parse(keyframeInterval), int.Parse(threads), cabac, audioCodec, audioEncodeMode, int.Parse(audioBitrate), channelCount, int.Parse(audioSampleRate), int.Parse(audioVolume), audioCli);
                // The changed object is passed back to the controller through UpdateProfile.
                m_pluginLoader.UpdateProfile(device, existing);
                return;
            }

            // The replacement carries the new name, while ReplaceProfile below receives the old
            // name to find the entry it replaces.
            Zalnetra.Conversion.Video.EncodingOptions replacement = new Zalnetra.Conversion.Video.EncodingOptions(profileName, encoderFlow, int.Parse(position), int.Parse(duration), videoCodec, videoProfile, videoLevel, videoEncodeMode, int.Parse(videoBitrate), double.Parse(videoQuality), int.Parse(videoQuantizer), int.Parse(videoWidth), int.Parse(videoHeight), videoAspectRatio, double.Parse(videoFramerate), autoResize, autoResizeMaxRes, autoResizeMod16, autoResizeTotalPixels, autoFramerate, int.Parse(cropTop), int.Parse(cropBottom), int.Parse(cropLeft), int.Parse(cropRight), int.Parse(padTop), int.Parse(padBottom), int.Parse(padLeft), int.Parse(padRight), videoCli, aviSynth, aviSynthAutoFps, double.Parse(aviSynthManualFps), aviSynthConvertFps, int.Parse(bufferSize), int.Parse(minimumBitrate), int.Parse(maximumBitrate), int.Parse(keyframeInterval), int.Parse(threads), cabac, audioCodec, audioEncodeMode, int.Parse(audioBitrate), channelCount, int.Parse(audioSampleRate), int.Parse(audioVolume), audioCli);

            m_pluginLoader.ReplaceProfile(device, originalName, replacement);
        }

        /// <summary>
        /// This method returns true if the device has a profile with the specified name.
        /// </summary>
        public bool HasConversion(string device, string profileName)
        {
            // For example, device "PSP" with name "Standard" looks up the key "PSP|Standard"; a
            // null result means that device has no profile by that name.
            if (m_pluginLoader.GetProfile(device + "|" + profileName) == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same call as EnqueueFirst with mode value 1.
        /// </summary>
        public void EnqueueSelected(string device)
        {
            m_pluginLoader.ShowDeviceProfiles(device, 1);
        }

        public void ClearCompleted()
        {
            // Calls the controller's LoadEncoderFlows; the device and queue are not involved.
            m_pluginLoader.LoadEncoderFlows();
        }

        public void CancelByKey(string device)
        {
            // Passes the device to the controller's ShowOutputFiles.
            m_pluginLoader.ShowOutputFiles(device);
        }

        public void RenameByKey(string device, string name)
        {
            // Passes the device and name to the controller's ShowPresetFiles.
            m_pluginLoader.ShowPresetFiles(device, name);
        }

        public void SetOutput(string device, string name, string value)
        {
            // Forwards the device, name and value to LoadProfileOptions.
            m_pluginLoader.LoadProfileOptions(device, name, value);
        }

        public void DeleteOutput(string device)
        {
            // Passes the device to the controller's ShowInputFile.
            m_pluginLoader.ShowInputFile(device);
        }

        public void MoveEntry(string device, string name, string value)
        {
            // Forwards the device, name and value to LoadSecondaryOptions.
            m_pluginLoader.LoadSecondaryOptions(device, name, value);
        }

        /// <summary>
        /// The getters from here on share one pattern: build the device|name key, fetch the profile
        /// and return one field, with numbers converted by ToString for the form. None of them
        /// checks for null, so each throws NullReferenceException when the profile does not exist.
        /// This one returns the encoder flow text.
        /// </summary>
        public string GetOutputPath(string device, string profileName)
        {
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetEncoderFlow();
        }

        /// <summary>
        /// Returns the stored position value as text.
        /// </summary>
        public string GetDuration(string device, string profileName)
        {
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetPosition().ToString();
        }

        /// <summary>
        /// Returns the stored duration value as text.
        /// </summary>
        public string GetFrameRate(string device, string profileName)
        {
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetDuration().ToString();
        }

        /// <summary>
        /// Returns the video codec text unchanged.
        /// </summary>
        public string GetFormat(string device, string profileName)
        {
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoCodec();
        }

        /// <summary>
        /// Returns the video profile text unchanged.
        /// </summary>
        public string GetCodec(string device, string profileName)
        {
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoProfile();
        }

        /// <summary>
        /// Returns the video level text unchanged.
        /// </summary>
        public string GetContainer(string device, string profileName)
        {
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoLevel();
        }

        /// <summary>
        /// Returns the video encode mode text unchanged.
        /// </summary>
        public string GetSource(string device, string profileName)
        {
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoEncodeMode();
        }

        /// <summary>
        /// Returns the video bitrate number as text.
        /// </summary>
        public string GetWidth(string device, string profileName)
        {
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoBitrate().ToString();
        }

        /// <summary>
        /// Returns the video quality double as text, formatted by the current culture like the
        /// double.Parse that stored it.
        /// </summary>
        public string GetHeight(string device, string profileName)
        {
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoQuality().ToString();
        }

        /// <summary>
        /// Returns the video quantizer number as text.
        /// </summary>
        public string GetFileSize(string device, string profileName)
        {
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoQuantizer().ToString();
        }

        /// <summary>
        /// This method returns the video width, or "Original" when it is not set.
        /// </summary>
        public string GetAudioBitrate(string device, string profileName)
        {
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);

            // 0 is the value the add and update methods store for "Original", so it is shown as
            // that word. For example, a stored 0 returns "Original" and 480 returns "480".
            if (options.GetVideoWidth() == 0)
            {
                return "Original";
            }

            return options.GetVideoWidth().ToString();
        }

        /// <summary>
        /// This method returns the video height, or "Original" when it is not set.
        /// </summary>
        public string GetVideoBitrate(string device, string profileName)
        {
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);

            // Uses the same rule as the width: a stored 0 returns "Original", and any other height
            // is returned as its number.
            if (options.GetVideoHeight() == 0)
            {
                return "Original";
            }

            return options.GetVideoHeight().ToString();
        }

        public string GetPreset(string device, string profileName)
        {
            // Returns the aspect ratio text unchanged; unlike width and height, it gets no
            // "Original" mapping.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoAspectRatio();
        }

        /// <summary>
        /// This method returns the video framerate, or "Original" when it is not set.
        /// </summary>
        public string GetVolume(string device, string profileName)
        {
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);

            // The framerate double is compared exactly with 0. Parsing "0" gives exactly 0, so
            // "Original" survives the round trip. For example, 29.97 returns "29.97" under a
            // culture that uses a dot.
            if (options.GetVideoFramerate() == 0d)
            {
                return "Original";
            }

            return options.GetVideoFramerate().ToString();
        }

        public bool IsEnabled(string device, string profileName)
        {
            // Returns the auto-resize flag.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.IsVideoAutoResizeEnabled();
        }

        public string GetTitle(string device, string profileName)
        {
            // Returns the auto-resize maximum resolution text.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoAutoResizeMaxRes();
        }

        public bool IsLocked(string device, string profileName)
        {
            // Returns the auto-resize mod16 flag.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.IsVideoAutoResizeMod16();
        }

        public bool IsDeinterlaced(string device, string profileName)
        {
            // Returns the auto-resize total pixels flag.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.IsVideoAutoResizeTotalPixels();
        }

        public bool IsTwoPass(string device, string profileName)
        {
            // Returns the auto framerate flag.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.IsVideoAutoFramerateEnabled();
        }

        public string GetRotation(string device, string profileName)
        {
            // Returns the crop top value as text.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoCropTop().ToString();
        }

        public string GetCropTop(string device, string profileName)
        {
            // Returns the crop bottom value as text.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoCropBottom().ToString();
        }

        public string GetCropBottom(string device, string profileName)
        {
            // Returns the crop left value as text.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoCropLeft().ToString();
        }

        public string GetCropLeft(string device, string profileName)
        {
            // Returns the crop right value as text.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoCropRight().ToString();
        }

        public string GetCropRight(string device, string profileName)
        {
            // Returns the pad top value as text.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoPadTop().ToString();
        }

        public string GetDelay(string device, string profileName)
        {
            // Returns the pad bottom value as text.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoPadBottom().ToString();
        }

        public string GetStartTime(string device, string profileName)
        {
            // Returns the pad left value as text.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoPadLeft().ToString();
        }

        public string GetEndTime(string device, string profileName)
        {
            // Returns the pad right value as text.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoPadRight().ToString();
        }

        public string GetAspect(string device, string profileName)
        {
            // Returns the video CLI text unchanged.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoCli();
        }

        public bool IsAutoCrop(string device, string profileName)
        {
            // Returns the AviSynth enabled flag.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.IsVideoAviSynthEnabled();
        }

        public bool IsCopyAudio(string device, string profileName)
        {
            // Returns the AviSynth automatic fps flag.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.IsVideoAviSynthAutoFps();
        }

        public string GetSubtitleIndex(string device, string profileName)
        {
            // Returns the AviSynth manual fps double as text in the current culture.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoAviSynthManualFps().ToString();
        }

        public bool IsSubtitleBurned(string device, string profileName)
        {
            // Returns the AviSynth convert fps flag.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.IsVideoAviSynthConvertFps();
        }

        public string GetQuality(string device, string profileName)
        {
            // Returns the buffer size as text.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoBufferSize().ToString();
        }

        public string GetThreads(string device, string profileName)
        {
            // Returns the minimum bitrate as text.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoMinimumBitrate().ToString();
        }

        public string GetSampleRate(string device, string profileName)
        {
            // Returns the maximum bitrate as text.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoMaximumBitrate().ToString();
        }

        public string GetDeblock(string device, string profileName)
        {
            // Returns the keyframe interval as text.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoKeyframeInterval().ToString();
        }

        public string GetProfile(string device, string profileName)
        {
            // This bridge method shares its name with the controller's GetProfile but returns the
            // profile's thread count as text.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetVideoThreads().ToString();
        }

        public bool IsMuxed(string device, string profileName)
        {
            // Returns the CABAC flag.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.IsVideoCabac();
        }

        public string GetOutputFolder(string device, string profileName)
        {
            // Returns the audio codec text unchanged.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetAudioCodec();
        }

        public string GetAudioCodec(string device, string profileName)
        {
            // Returns the audio encode mode text unchanged.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetAudioEncodeMode();
        }

        public string GetAudioTrack(string device, string profileName)
        {
            // Returns the audio bitrate as text.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetAudioBitrate().ToString();
        }

        /// <summary>
        /// This method returns the sound output as mono, stereo or original.
        /// </summary>
        public string GetChannelLayout(string device, string profileName)
        {
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);

            // Only 1 and 2 have names. The 0 that the add and update methods store for other text,
            // and any other count, return "Original". For example, 2 returns "Stereo" and 6
            // returns "Original".
            if (options.GetAudioChannels() == 1)
            {
                return "Mono";
            }

            if (options.GetAudioChannels() == 2)
            {
                return "Stereo";
            }

            return "Original";
        }

        /// <summary>
        /// This method returns the audio sampling rate, or "Original" when it is not set.
        /// </summary>
        public string GetSampleFormat(string device, string profileName)
        {
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);

            // A stored 0, as written for "Original" by the add and update methods, reads back as
            // "Original"; any other rate is returned as its number.
            if (options.GetAudioSampleRate() == 0)
            {
                return "Original";
            }

            return options.GetAudioSampleRate().ToString();
        }

        public string GetLevel(string device, string profileName)
        {
            // Returns the audio volume as text.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetAudioVolume().ToString();
        }

        public string GetLanguage(string device, string profileName)
        {
            // Returns the audio CLI text unchanged.
            Zalnetra.Conversion.Video.EncodingOptions options = m_pluginLoader.GetProfile(device + "|" + profileName);
            return options.GetAudioCli();
        }

        public bool UpdateFromOutput(string device, string name, string profileName, string firstValue, string secondValue, string thirdValue)
        {
            // Forwards the six values to ValidateProfileInput and returns its answer unchanged.
            return m_pluginLoader.ValidateProfileInput(device, name, profileName, firstValue, secondValue, thirdValue);
        }

        public bool HasOutput(string device, string name, string profileName)
        {
            // Returns the controller's IsProfileValid answer unchanged.
            return m_pluginLoader.IsProfileValid(device, name, profileName);
        }

        public bool HasError(string device, string name, string profileName)
        {
            // Returns the controller's IsPresetAvailable answer unchanged.
            return m_pluginLoader.IsPresetAvailable(device, name, profileName);
        }

        public void SetTitleOf(string address, string destination)
        {
            // Forwards the source address and destination to StartDownload.
            m_pluginLoader.StartDownload(address, destination);
        }

        public void SetPriority(int index)
        {
            // Forwards the download index to CancelDownload.
            m_pluginLoader.CancelDownload(index);
        }

        public void SetState(int index)
        {
            // Forwards the download index to RemoveDownload.
            m_pluginLoader.RemoveDownload(index);
        }

        public void SetMessage(string path)
        {
            // Passes the path to LoadVideoLibrary.
            m_pluginLoader.LoadVideoLibrary(path);
        }

        public void SetLabel(string device)
        {
            // Passes the device to LoadDeviceLibrary.
            m_pluginLoader.LoadDeviceLibrary(device);
        }

        public string GetProgressText(int index)
        {
            // Calls GetVideoTitle with the flag false; GetLiveProgressText makes the same call
            // with true.
            return m_pluginLoader.GetVideoTitle(false, index);
        }

        public string GetLiveProgressText(int index)
        {
            // Same call as GetProgressText with the flag set to true.
            return m_pluginLoader.GetVideoTitle(true, index);
        }

        public void SetProgress(string device, int index, string destination)
        {
            // Calls PrepareVideoCopy with the flag false; SetLiveProgress passes true with the
            // same other arguments.
            m_pluginLoader.PrepareVideoCopy(false, device, index, destination);
        }

        public void SetLiveProgress(string device, int index, string destination)
        {
            // Same call as SetProgress with the flag set to true.
            m_pluginLoader.PrepareVideoCopy(true, device, index, destination);
        }

        public void SetRanges(string device, int[] indices)
        {
            // Calls DeleteVideos with the flag false; SetLiveRanges passes true.
            m_pluginLoader.DeleteVideos(false, device, indices);
        }

        public void SetLiveRanges(string device, int[] indices)
        {
            // Same call as SetRanges with the flag set to true.
            m_pluginLoader.DeleteVideos(true, device, indices);
        }

        public void SetTrack(string source, string target, int[] indices)
        {
            // Here the plain name passes true to MoveVideos and the Alt name passes false, the
            // reverse of the Live pairs above.
            m_pluginLoader.MoveVideos(true, source, target, indices);
        }

        public void SetTrackAlt(string source, string target, int[] indices)
        {
            // Same call as SetTrack with the flag set to false.
            m_pluginLoader.MoveVideos(false, source, target, indices);
        }

        public void SetMapping(string source, string target, int[] indices)
        {
            // Calls MoveDeviceVideos with true; SetMappingAlt passes false.
            m_pluginLoader.MoveDeviceVideos(true, source, target, indices);
        }

        public void SetMappingAlt(string source, string target, int[] indices)
        {
            // Same call as SetMapping with the flag set to false.
            m_pluginLoader.MoveDeviceVideos(false, source, target, indices);
        }

        public void RemoveFile(string filePath)
        {
            // Passes the path to the controller's AddToItunes.
            m_pluginLoader.AddToItunes(filePath);
        }

        /// <summary>
        /// This method stores the default profile and the general options and saves them.
        /// </summary>
        public void SaveSourceSettings(string format, string quality, string audio, string installPath, bool autoQueue, string sourcePath, string interval, string extraPath, bool extraEnabled)
        {
            // An empty delay box is treated as 0. Any other non-numeric text makes the int.Parse
            // below throw FormatException.
            if (interval == "")
            {
                interval = "0";
            }

            // The settings are changed one setter at a time. An exception from parsing the delay
            // therefore leaves the earlier setters applied to the object, and SaveSettings is
            // never reached.
            Zalnetra.Settings.AppSettings appSettings = m_pluginLoader.GetSettings();

            // format, quality and audio become the main runtime device, profile and priority.
            // LoadSettingsToForm reads these three back through SelectFormat, SelectQuality and
            // SelectAudio.
            appSettings.GetRunSettings().GetMainRuntimeSettings().SetDevice(format);
            appSettings.GetRunSettings().GetMainRuntimeSettings().SetProfile(quality);
            appSettings.GetRunSettings().GetMainRuntimeSettings().SetPriority(audio);
            appSettings.GetRunSettings().GetGeneralOptionsSettings().SetZalnetraDirectory(installPath);
            appSettings.GetRunSettings().GetGeneralOptionsSettings().SetAutoQueue(autoQueue);
            appSettings.GetRunSettings().GetGeneralOptionsSettings().SetAutoQueueFolder(sourcePath);
            appSettings.GetRunSettings().GetGeneralOptionsSettings().SetAutoQueueDelay(int.Parse(interval));
            // The extra path and flag become the download folder and the auto convert setting.
            appSettings.GetRunSettings().GetDownloadOptionsSettings().SetDownloadFolder(extraPath);
            appSettings.GetRunSettings().GetDownloadOptionsSettings().SetAutoconvert(extraEnabled);

            // Saves once, after every setter has run.
            m_pluginLoader.SaveSettings();
        }

        /// <summary>
        /// This method stores the device settings and saves them. Devices that get
        /// a drive are added to the main form, devices that lose it are removed.
        /// </summary>
        public void SaveAllSettings(string ipodName, string ipodFolder, string ipodDrive, bool ipodEnabled, string iphoneName, string iphoneFolder, string iphoneDrive, bool iphoneEnabled, string appleTvName, string appleTvFolder, string appleTvDrive, bool appleTvEnabled, string pspName, string pspFolder, string pspSubfolder, string pspNaming, string pspPrefix, string pspDrive, string pspProfile, bool pspEnabled, string pspLimit, string ps3Name, string ps3FirstValue, string ps3SecondValue, string ps3ThirdValue, string ps3Folder, string ps3Extension, string ps3Drive, string dsName, string dsDrive, string wiiSubfolder, string wiiExtension, string wiiDrive, string xboxName, string xboxFolder, string xboxFirstValue, string xboxSecondValue, string xboxDrive)
        {
            // Device visibility is decided by comparing each stored device folder with the new
            // drive text before anything is overwritten. The setters further down replace the
            // stored folders; if they ran first, every comparison would see equal values and no
            // device would be added or removed.
            Zalnetra.Settings.AppSettings appSettings = m_pluginLoader.GetSettings();

            // Adds a device only when its folder changes from empty to non-empty. For example, a
            // stored GetPspMine folder "" with pspDrive "G:" calls AddPspDevice, while a stored
            // "G:" with a new "H:" calls neither method.
            if (appSettings.GetRunSettings().GetPspMine().GetDeviceFolder() == "" && pspDrive != "")
            {
                m_frmMainForm.AddPspDevice();
            }

            if (appSettings.GetRunSettings().GetPs3Mine().GetDeviceFolder() == "" && ps3Drive != "")
            {
                m_frmMainForm.AddPs3Device();
            }

            if (appSettings.GetRunSettings().GetDsMine().GetDeviceFolder() == "" && dsDrive != "")
            {
                m_frmMainForm.AddDsDevice();
            }

            if (appSettings.GetRunSettings().GetWiiMine().GetDeviceFolder() == "" && wiiDrive != "")
            {
                m_frmMainForm.AddWiiDevice();
            }

            if (appSettings.GetRunSettings().GetXbox360Mine().GetDeviceFolder() == "" && xboxDrive != "")
            {
                m_frmMainForm.AddXbox360Device();
            }

            if (appSettings.GetRunSettings().GetIpodMine().GetDeviceFolder() == "" && ipodDrive != "")
            {
                m_frmMainForm.AddIPodDevice();
            }

            if (appSettings.GetRunSettings().GetIphoneMine().GetDeviceFolder() == "" && iphoneDrive != "")
            {
                m_frmMainForm.AddIPhoneDevice();
            }

            if (appSettings.GetRunSettings().GetApppleTvMine().GetDeviceFolder() == "" && appleTvDrive != "")
            {
                m_frmMainForm.AddAppleTvDevice();
            }

            // Removes a device only when its folder changes from non-empty to empty. The add and
            // remove conditions for one device exclude each other, so at most one of them runs per
            // device.
            if (appSettings.GetRunSettings().GetPspMine().GetDeviceFolder() != "" && pspDrive == "")
            {
                m_frmMainForm.RemovePspDevice();
            }

            if (appSettings.GetRunSettings().GetPs3Mine().GetDeviceFolder() != "" && ps3Drive == "")
            {
                m_frmMainForm.RemovePs3Device();
            }

            if (appSettings.GetRunSettings().GetDsMine().GetDeviceFolder() != "" && dsDrive == "")
            {
                m_frmMainForm.RemoveDsDevice();
            }

            if (appSettings.GetRunSettings().GetWiiMine().GetDeviceFolder() != "" && wiiDrive == "")
            {
                m_frmMainForm.RemoveWiiDevice();
            }

            if (appSettings.GetRunSettings().GetXbox360Mine().GetDeviceFolder() != "" && xboxDrive == "")
            {
                m_frmMainForm.RemoveXbox360Device();
            }

            if (appSettings.GetRunSettings().GetIpodMine().GetDeviceFolder() != "" && ipodDrive == "")
            {
                m_frmMainForm.RemoveIPodDevice();
            }

            if (appSettings.GetRunSettings().GetIphoneMine().GetDeviceFolder() != "" && iphoneDrive == "")
            {
                m_frmMainForm.RemoveIPhoneDevice();
            }

            if (appSettings.GetRunSettings().GetApppleTvMine().GetDeviceFolder() != "" && appleTvDrive == "")
            {
                m_frmMainForm.RemoveAppleTvDevice();
            }

            // The GetIpodMine, GetIphoneMine and GetApppleTvMine blocks share four setters: two
            // folder names, the drive as the device folder, and the flag passed to
            // SetAutoItunesAdd.
            appSettings.GetRunSettings().GetIpodMine().SetFolderMp4(ipodName);
            appSettings.GetRunSettings().GetIpodMine().SetFolderH264(ipodFolder);
            appSettings.GetRunSettings().GetIpodMine().SetDeviceFolder(ipodDrive);
            appSettings.GetRunSettings().GetIpodMine().SetAutoItunesAdd(ipodEnabled);

            appSettings.GetRunSettings().GetIphoneMine().SetFolderMp4(iphoneName);
            appSettings.GetRunSettings().GetIphoneMine().SetFolderH264(iphoneFolder);
            appSettings.GetRunSettings().GetIphoneMine().SetDeviceFolder(iphoneDrive);
            appSettings.GetRunSettings().GetIphoneMine().SetAutoItunesAdd(iphoneEnabled);

            appSettings.GetRunSettings().GetApppleTvMine().SetFolderMp4(appleTvName);
            appSettings.GetRunSettings().GetApppleTvMine().SetFolderH264(appleTvFolder);
            appSettings.GetRunSettings().GetApppleTvMine().SetDeviceFolder(appleTvDrive);
            appSettings.GetRunSettings().GetApppleTvMine().SetAutoItunesAdd(appleTvEnabled);

            // The GetPspMine block takes five folder names, the drive, the profile text as
            // firmware, the flag as legacy video, and the limit as a number.
            appSettings.GetRunSettings().GetPspMine().SetFolderMp4(pspName);
            appSettings.GetRunSettings().GetPspMine().SetFolderAvc(pspFolder);
            appSettings.GetRunSettings().GetPspMine().SetFolderMJpg(pspSubfolder);
            appSettings.GetRunSettings().GetPspMine().SetFolderPMP(pspNaming);
            appSettings.GetRunSettings().GetPspMine().SetFolderPMPAVC(pspPrefix);
            appSettings.GetRunSettings().GetPspMine().SetDeviceFolder(pspDrive);
            appSettings.GetRunSettings().GetPspMine().SetFirmware(pspProfile);
            appSettings.GetRunSettings().GetPspMine().SetLegacyVideo(pspEnabled);
            // int.Parse on the limit text runs after all earlier setters. Non-numeric text throws
            // here with the earlier device values already set in the object, the device add and
            // remove calls already made, and SaveSettings skipped.
            appSettings.GetRunSettings().GetPspMine().SetVideoChan(int.Parse(pspLimit));

            // The GetPs3Mine values are placed by position: ps3Name to Mp1, the first, second and
            // third values to Mp2Ps, Mp2Ts and Mp4, the folder to Avc and the extension to Flv.
            appSettings.GetRunSettings().GetPs3Mine().SetFolderMp1(ps3Name);
            appSettings.GetRunSettings().GetPs3Mine().SetFolderMp2Ps(ps3FirstValue);
            appSettings.GetRunSettings().GetPs3Mine().SetFolderMp2Ts(ps3SecondValue);
            appSettings.GetRunSettings().GetPs3Mine().SetFolderMp4(ps3ThirdValue);
            appSettings.GetRunSettings().GetPs3Mine().SetFolderAvc(ps3Folder);
            appSettings.GetRunSettings().GetPs3Mine().SetFolderFlv(ps3Extension);
            appSettings.GetRunSettings().GetPs3Mine().SetDeviceFolder(ps3Drive);

            // The GetDsMine block stores one folder and the drive, and the GetWiiMine block below
            // stores two folders and the drive.
            appSettings.GetRunSettings().GetDsMine().SetFolderMp4(dsName);
            appSettings.GetRunSettings().GetDsMine().SetDeviceFolder(dsDrive);

            appSettings.GetRunSettings().GetWiiMine().SetFolderMjpg(wiiSubfolder);
            appSettings.GetRunSettings().GetWiiMine().SetFolderFlv(wiiExtension);
            appSettings.GetRunSettings().GetWiiMine().SetDeviceFolder(wiiDrive);

            // The GetXbox360Mine values are placed by position: the first value to Mp2Ps, the name
            // to Mp4, the folder to H264 and the second value to Wmv.
            appSettings.GetRunSettings().GetXbox360Mine().SetFolderMp2Ps(xboxFirstValue);
            appSettings.GetRunSettings().GetXbox360Mine().SetFolderMp4(xboxName);
            appSettings.GetRunSettings().GetXbox360Mine().SetFolderH264(xboxFolder);
            appSettings.GetRunSettings().GetXbox360Mine().SetFolderWmv(xboxSecondValue);
            appSettings.GetRunSettings().GetXbox360Mine().SetDeviceFolder(xboxDrive);

            // Saves once, after all five device groups have been written.
            m_pluginLoader.SaveSettings();
        }

        /// <summary>
        /// This method stores the window bounds and the column widths and saves them.
        /// The bounds are skipped when the window is minimized.
        /// </summary>
        public void SaveDisplaySettings(int top, int left, int width, int height, int firstColumnWidth, int secondColumnWidth, int thirdColumnWidth)
        {
            Zalnetra.Settings.AppSettings appSettings = m_pluginLoader.GetSettings();

            // When top equals -32000, none of the four bounds is written, so the previously stored
            // position and size remain. The column widths below are written in every case.
            if (top != -32000)
            {
                appSettings.GetMainSettings().GetMainWindowSettings().SetWindowTop(top);
                appSettings.GetMainSettings().GetMainWindowSettings().SetWindowLeft(left);
                appSettings.GetMainSettings().GetMainWindowSettings().SetWindowWidth(width);
                appSettings.GetMainSettings().GetMainWindowSettings().SetWindowHeight(height);
            }

            // The three widths go into the sort column settings in title, device and profile
            // order. This matches the first, second and third column setters in
            // LoadSettingsToForm.
            appSettings.GetMainSettings().GetSortColumnSettings().SetSortColumnTitle(firstColumnWidth);
            appSettings.GetMainSettings().GetSortColumnSettings().SetSortColumnDevice(secondColumnWidth);
            appSettings.GetMainSettings().GetSortColumnSettings().SetSortColumnProfile(thirdColumnWidth);

            // Saves the changed window and column settings through the controller.
            m_pluginLoader.SaveSettings();
        }

        public void ShowMessage(string text)
        {
            // Sends the text to the tray icon through SetTrayIconText.
            m_frmMainForm.SetTrayIconText(text);
        }

        public void ShowError(string text)
        {
            // Passes the text to the main form's AddFormatItem.
            m_frmMainForm.AddFormatItem(text);
        }

        /// <summary>
        /// This method forwards a status text to the main form.
        /// </summary>
        public void ShowStatus(string text, int index)
        {
            // The three checks are independent but match different values, so at most one runs. An
            // index other than 0, 1 or 2 does nothing; for example, index 1 sends the text to
            // AddItem.
            if (index == 0)
            {
                m_frmMainForm.AddSubFormatItem(text);
            }

            if (index == 1)
            {
                m_frmMainForm.AddItem(text);
            }

            if (index == 2)
            {
                m_frmMainForm.AddSubCategoryItem(text);
            }
        }

        public void ClearUi()
        {
            // Calls OpenProfileEditor on the main form.
            m_frmMainForm.OpenProfileEditor();
        }

        public void SetBusy(bool busy)
        {
            // The flag is passed on unchanged: true calls SetFormEnabled(true).
            m_frmMainForm.SetFormEnabled(busy);
        }

        public void ShowPath(string path)
        {
            // Opens the main form's video wizard with the given path.
            m_frmMainForm.OpenVideoWizard(path);
        }

        public void SetHeader(string text)
        {
            // This setter and the next eight each forward one text or number to the main form.
            // ResetUi writes the same nine targets in one go.
            m_frmMainForm.SetHeaderText(text);
        }

        public void SetFooter(string text)
        {
            // Sends the text to SetMessage.
            m_frmMainForm.SetMessage(text);
        }

        public void SetCount(int value)
        {
            // Sends the value to SetProgress, which ResetUi sets back to 0.
            m_frmMainForm.SetProgress(value);
        }

        public void SetTime(string text)
        {
            // Sends the text to SetInfoText.
            m_frmMainForm.SetInfoText(text);
        }

        public void SetSize(string text)
        {
            // Sends the text to SetDialogTitleText.
            m_frmMainForm.SetDialogTitleText(text);
        }

        public void SetCodecName(string text)
        {
            // Sends the text to SetStatusText.
            m_frmMainForm.SetStatusText(text);
        }

        public void SetFormatName(string text)
        {
            // Sends the text to SetOutputName.
            m_frmMainForm.SetOutputName(text);
        }

        public void SetDurationText(string text)
        {
            // Sends the text to SetDetailText.
            m_frmMainForm.SetDetailText(text);
        }

        public void SetNote(string text)
        {
            // Sends the text to SetPath.
            m_frmMainForm.SetPath(text);
        }

        /// <summary>
        /// This method will clear the conversion details on the main form.
        /// </summary>
        public void ResetUi()
        {
            // Only the header gets text. The other seven text targets get empty strings, and the
            // progress is set to 0.
            m_frmMainForm.SetHeaderText("No Active Conversion");
            m_frmMainForm.SetMessage("");
            m_frmMainForm.SetProgress(0);
            m_frmMainForm.SetInfoText("");
            m_frmMainForm.SetDialogTitleText("");
            m_frmMainForm.SetStatusText("");
            m_frmMainForm.SetOutputName("");
            m_frmMainForm.SetDetailText("");
            m_frmMainForm.SetPath("");
        }

        public bool IsActive()
        {
            // Returns the state of the main form's overwrite check.
            return m_frmMainForm.IsOverwriteChecked();
        }

        /// <summary>
        /// This method shows the title, device and profile of a conversion on the main form.
        /// </summary>
        public void ShowConversionInfo(Zalnetra.Conversion.Video.ConversionJob job)
        {
            // Reads the job's title, device and profile in that order and passes them as three
            // values to AddQueueItem.
            m_frmMainForm.AddQueueItem(job.GetTitle(), job.GetDevice(), job.GetProfile());
        }

        public void RefreshView()
        {
            // Removes the first queue row on the main form, whichever job it shows.
            m_frmMainForm.RemoveFirstQueueItem();
        }

        public void AddFiles(string[] values)
        {
            // Each value is added with a separate AddEncoder call, in array order. An empty array
            // adds nothing; a null array, or a profile form not yet set, throws
            // NullReferenceException.
            foreach (string value in values)
            {
                m_pluginCommands.AddEncoder(value);
            }
        }

        public void AddFolders(string[] values)
        {
            // Same loop, one AddVideoCodec call per value.
            foreach (string value in values)
            {
                m_pluginCommands.AddVideoCodec(value);
            }
        }

        public void AddImages(string[] values)
        {
            // Same loop, one AddVideoProfile call per value.
            foreach (string value in values)
            {
                m_pluginCommands.AddVideoProfile(value);
            }
        }

        public void AddVideos(string[] values)
        {
            // Same loop, one AddVideoLevel call per value.
            foreach (string value in values)
            {
                m_pluginCommands.AddVideoLevel(value);
            }
        }

        public void AddAudio(string[] values)
        {
            // Same loop, one AddBitrateMode call per value.
            foreach (string value in values)
            {
                m_pluginCommands.AddBitrateMode(value);
            }
        }

        public void AddSubtitles(string[] values)
        {
            // Same loop, one AddBitrateValue call per value.
            foreach (string value in values)
            {
                m_pluginCommands.AddBitrateValue(value);
            }
        }

        public void AddPlaylists(string[] values)
        {
            // Same loop, one AddResolutionWidth call per value.
            foreach (string value in values)
            {
                m_pluginCommands.AddResolutionWidth(value);
            }
        }

        public void AddDirectories(string[] values)
        {
            // Same loop, one AddResolutionHeight call per value.
            foreach (string value in values)
            {
                m_pluginCommands.AddResolutionHeight(value);
            }
        }

        public void AddChapters(string[] values)
        {
            // Same loop, one AddFramerate call per value.
            foreach (string value in values)
            {
                m_pluginCommands.AddFramerate(value);
            }
        }

        public void AddTags(string[] values)
        {
            // Same loop, one AddAspectRatio call per value.
            foreach (string value in values)
            {
                m_pluginCommands.AddAspectRatio(value);
            }
        }

        public void AddUrls(string[] values)
        {
            // Same loop, one AddMaxResolution call per value.
            foreach (string value in values)
            {
                m_pluginCommands.AddMaxResolution(value);
            }
        }

        public void AddMetadata(string[] values)
        {
            // Same loop, one AddAudioCodec call per value.
            foreach (string value in values)
            {
                m_pluginCommands.AddAudioCodec(value);
            }
        }

        public void AddArchives(string[] values)
        {
            // Same loop, one AddAudioMode call per value.
            foreach (string value in values)
            {
                m_pluginCommands.AddAudioMode(value);
            }
        }

        public void AddFonts(string[] values)
        {
            // Same loop, one AddAudioBitrate call per value.
            foreach (string value in values)
            {
                m_pluginCommands.AddAudioBitrate(value);
            }
        }

        public void AddLinks(string[] values)
        {
            // Same loop, one AddAudioChannels call per value.
            foreach (string value in values)
            {
                m_pluginCommands.AddAudioChannels(value);
            }
        }

        public void AddPresets(string[] values)
        {
            // Same loop, one AddAudioSampleRate call per value.
            foreach (string value in values)
            {
                m_pluginCommands.AddAudioSampleRate(value);
            }
        }

        public void ShowWarning(string text)
        {
            // Passes the text to AddItemToLists.
            m_frmMainForm.AddItemToLists(text);
        }

        public void ShowInfo(string text)
        {
            // Passes the text to ReplaceItem.
            m_frmMainForm.ReplaceItem(text);
        }

        public void ClearLog()
        {
            // Calls ClearBusyFlag on the main form.
            m_frmMainForm.ClearBusyFlag();
        }

        public void ShowDialog(string text)
        {
            // Appends the text to the main form log with AppendLog.
            m_frmMainForm.AppendLog(text);
        }

        public void ShowNotice(string text)
        {
            // Appends the text as a bold log line.
            m_frmMainForm.AppendBoldLogLine(text);
        }

        public void ShowTip(string text)
        {
            // Appends the text as a plain log line.
            m_frmMainForm.AppendLogLine(text);
        }

        public void ShowDetail(string text)
        {
            // Appends the text as an error log line.
            m_frmMainForm.AppendErrorLogLine(text);
        }

        /// <summary>
        /// This method adds a download row to the main form.
        /// </summary>
        public void ShowDownload(Zalnetra.Download.DownloadItem item)
        {
            // Reads seven values from the item: title, size, downloaded, status, speed, time
            // remaining and source. ShowDownloadAt passes the same seven after an index.
            m_frmMainForm.AddJobRow(item.GetTitle(), item.GetSize(), item.GetDownloaded(), item.GetStatus(), item.GetSpeed(), item.GetTimeRemaining(), item.GetSource());
        }

        /// <summary>
        /// This method adds a download row to the main form at the specified index.
        /// </summary>
        public void ShowDownloadAt(int index, Zalnetra.Download.DownloadItem item)
        {
            // The index is passed on unchanged, ahead of the seven item values.
            m_frmMainForm.AddJobRowIndexed(index, item.GetTitle(), item.GetSize(), item.GetDownloaded(), item.GetStatus(), item.GetSpeed(), item.GetTimeRemaining(), item.GetSource());
        }

        public void ShowLibrary(string filePath)
        {
            // Passes the path to the main form's EnqueueFile.
            m_frmMainForm.EnqueueFile(filePath);
        }

        public void ClearLibrary()
        {
            // Clears the source lists that ShowLibraryItem fills.
            m_frmMainForm.ClearSourceLists();
        }

        /// <summary>
        /// This method will add a library listing.
        /// </summary>
        public void ShowLibraryItem(Zalnetra.Library.Video.VideoFile file)
        {
            // Passes the file's name, format, size and date, in that order, to AddSourceItem.
            m_frmMainForm.AddSourceItem(file.GetFileName(), file.GetFormat(), file.GetSize(), file.GetDate());
        }

        public void ResetLibrary()
        {
            // Clears the secondary lists that ShowLibraryEntry fills.
            m_frmMainForm.ClearSecondaryLists();
        }

        public void ShowLibraryEntry(Zalnetra.Library.Video.VideoFile file)
        {
            // Passes the same four file values as ShowLibraryItem, but to the secondary lists.
            m_frmMainForm.AddSecondaryItem(file.GetFileName(), file.GetFormat(), file.GetSize(), file.GetDate());
        }

        public void RemoveLibraryFile(string device)
        {
            // Passes the device to AddDisabledDevice.
            m_frmMainForm.AddDisabledDevice(device);
        }

        /// <summary>
        /// This method adds the devices that have a drive set to the main form.
        /// </summary>
        /// <param name="settings"></param>
        public void ApplySettingsVisibility(Zalnetra.Settings.AppSettings settings)
        {
            // Unlike SaveAllSettings, this compares against no earlier value. Each call adds every
            // one of the eight devices whose stored folder is non-empty.
            if (settings.GetRunSettings().GetPspMine().GetDeviceFolder() != "")
            {
                m_frmMainForm.AddPspDevice();
            }

            if (settings.GetRunSettings().GetPs3Mine().GetDeviceFolder() != "")
            {
                m_frmMainForm.AddPs3Device();
            }

            if (settings.GetRunSettings().GetDsMine().GetDeviceFolder() != "")
            {
                m_frmMainForm.AddDsDevice();
            }

            if (settings.GetRunSettings().GetWiiMine().GetDeviceFolder() != "")
            {
                m_frmMainForm.AddWiiDevice();
            }

            if (settings.GetRunSettings().GetXbox360Mine().GetDeviceFolder() != "")
            {
                m_frmMainForm.AddXbox360Device();
            }

            if (settings.GetRunSettings().GetIpodMine().GetDeviceFolder() != "")
            {
                m_frmMainForm.AddIPodDevice();
            }

            if (settings.GetRunSettings().GetIphoneMine().GetDeviceFolder() != "")
            {
                m_frmMainForm.AddIPhoneDevice();
            }

            if (settings.GetRunSettings().GetApppleTvMine().GetDeviceFolder() != "")
            {
                m_frmMainForm.AddAppleTvDevice();
            }
        }

        public bool CheckFiles(string[] files)
        {
            // Returns the main form's RunShellOperation answer unchanged.
            return m_frmMainForm.RunShellOperation(files);
        }

        public bool CheckPairs(string[] files, string[] types)
        {
            // Returns the result of the main form's ConvertFiles for the paired arrays.
            return m_frmMainForm.ConvertFiles(files, types);
        }

        public bool ComparePairs(string[] files, string[] types)
        {
            // Returns the result of the main form's QueueFiles for the paired arrays.
            return m_frmMainForm.QueueFiles(files, types);
        }

        public void ApplyFilter(string first, string second, string third, string fourth)
        {
            // Passes the four strings in order to the main form's ShowMessage.
            m_frmMainForm.ShowMessage(first, second, third, fourth);
        }

        public string GetLastPath()
        {
            // Returns what the main form's GetVersion gives.
            return m_frmMainForm.GetVersion();
        }

        public string GetLastFolder()
        {
            // Returns what the main form's GetStartupPath gives.
            return m_frmMainForm.GetStartupPath();
        }

        public MainForm GetMainForm()
        {
            // Returns the same instance that was passed to the constructor.
            return m_frmMainForm;
        }

        /// <summary>
        /// This method fills the main form with the stored settings.
        /// </summary>
        /// <param name="settings"></param>
        public void LoadSettingsToForm(Zalnetra.Settings.AppSettings settings)
        {
            // The title goes to the tray tooltip. The four window bounds follow;
            // SaveDisplaySettings leaves them as they were while top is -32000.
            m_frmMainForm.SetTrayTooltip(settings.GetMainSettings().GetTitle());
            m_frmMainForm.SetFormTop(settings.GetMainSettings().GetMainWindowSettings().GetWindowTop());
            m_frmMainForm.SetFormLeft(settings.GetMainSettings().GetMainWindowSettings().GetWindowLeft());
            m_frmMainForm.SetFormWidth(settings.GetMainSettings().GetMainWindowSettings().GetWindowWidth());
            m_frmMainForm.SetFormHeight(settings.GetMainSettings().GetMainWindowSettings().GetWindowHeight());

            // Restores the three column widths in the order SaveDisplaySettings stores them.
            m_frmMainForm.SetFirstColumnWidth(settings.GetMainSettings().GetSortColumnSettings().GetSortColumnTitle());
            m_frmMainForm.SetSecondColumnWidth(settings.GetMainSettings().GetSortColumnSettings().GetSortColumnDevice());
            m_frmMainForm.SetThirdColumnWidth(settings.GetMainSettings().GetSortColumnSettings().GetSortColumnProfile());

            // Applies the stored device, profile and priority to the three selectors that
            // SaveSourceSettings reads.
            m_frmMainForm.SelectFormat(settings.GetRunSettings().GetMainRuntimeSettings().GetDevice());
            m_frmMainForm.SelectQuality(settings.GetRunSettings().GetMainRuntimeSettings().GetProfile());
            m_frmMainForm.SelectAudio(settings.GetRunSettings().GetMainRuntimeSettings().GetPriority());

            // The delay number is turned back into text, the reverse of the int.Parse in
            // SaveSourceSettings; for example, a stored 0 shows as "0".
            m_frmMainForm.SetInstallPath(settings.GetRunSettings().GetGeneralOptionsSettings().GetZalnetraDirectory());
            m_frmMainForm.SetAutoQueueChecked(settings.GetRunSettings().GetGeneralOptionsSettings().GetAutoQueue());
            m_frmMainForm.SetSourcePath(settings.GetRunSettings().GetGeneralOptionsSettings().GetAutoQueueFolder());
            m_frmMainForm.SetIntervalText(settings.GetRunSettings().GetGeneralOptionsSettings().GetAutoQueueDelay().ToString());

            // Writes the download folder and the auto convert flag.
            m_frmMainForm.SetIPhoneTextBoxFour(settings.GetRunSettings().GetDownloadOptionsSettings().GetDownloadFolder());
            m_frmMainForm.SetIPhoneCheckBoxTwo(settings.GetRunSettings().GetDownloadOptionsSettings().GetAutoConvert());

            // From here, each device block writes its folder names, its drive and its flags into
            // the main-form setters shown.
            m_frmMainForm.SetIPodTextBoxOne(settings.GetRunSettings().GetIpodMine().GetFolderMp4());
            m_frmMainForm.SetIPodTextBoxTwo(settings.GetRunSettings().GetIpodMine().GetFolderH264());
            m_frmMainForm.SetXboxTextBoxFour(settings.GetRunSettings().GetIpodMine().GetDeviceFolder());
            m_frmMainForm.SetXboxCheckBoxTwo(settings.GetRunSettings().GetIpodMine().GetAutoItunesAdd());

            m_frmMainForm.SetIPhoneTextBoxTwo(settings.GetRunSettings().GetIphoneMine().GetFolderMp4());
            m_frmMainForm.SetIPhoneTextBoxThree(settings.GetRunSettings().GetIphoneMine().GetFolderH264());
            m_frmMainForm.SetIPhoneTextBoxOne(settings.GetRunSettings().GetIphoneMine().GetDeviceFolder());
            m_frmMainForm.SetIPhoneCheckBoxOne(settings.GetRunSettings().GetIphoneMine().GetAutoItunesAdd());

            m_frmMainForm.SetAppleTvTextBoxTwo(settings.GetRunSettings().GetApppleTvMine().GetFolderMp4());
            m_frmMainForm.SetAppleTvTextBoxThree(settings.GetRunSettings().GetApppleTvMine().GetFolderH264());
            m_frmMainForm.SetAppleTvTextBoxOne(settings.GetRunSettings().GetApppleTvMine().GetDeviceFolder());
            m_frmMainForm.SetAppleTvCheckBox(settings.GetRunSettings().GetApppleTvMine().GetAutoItunesAdd());

            // The drive, firmware and legacy video values of this block go to the same three
            // setters as in SaveSettingsToForm, so changing one mapping means changing both.
            m_frmMainForm.SetPspTextBoxOne(settings.GetRunSettings().GetPspMine().GetFolderMp4());
            m_frmMainForm.SetPspTextBoxTwo(settings.GetRunSettings().GetPspMine().GetFolderAvc());
            m_frmMainForm.SetPspTextBoxThree(settings.GetRunSettings().GetPspMine().GetFolderMJpg());
            m_frmMainForm.SetPspTextBoxFour(settings.GetRunSettings().GetPspMine().GetFolderPMP());
            m_frmMainForm.SetExtraTextBoxThree(settings.GetRunSettings().GetPspMine().GetFolderPMPAV());
            m_frmMainForm.SetXboxTextBoxFive(settings.GetRunSettings().GetPspMine().GetDeviceFolder());
            m_frmMainForm.SetIPhoneComboBox(settings.GetRunSettings().GetPspMine().GetFirmware());
            m_frmMainForm.SetXboxCheckBoxOne(settings.GetRunSettings().GetPspMine().GetLegacyVideo());
            // The limit number is written back as text, the reverse of
            // SetVideoChan(int.Parse(pspLimit)); UpdateDisplayName writes the same field.
            m_frmMainForm.SetXboxTextBoxSix(settings.GetRunSettings().GetPspMine().GetChan().ToString());

            m_frmMainForm.SetPs3TextBoxOne(settings.GetRunSettings().GetPs3Mine().GetFolderMp1());
            m_frmMainForm.SetPs3TextBoxTwo(settings.GetRunSettings().GetPs3Mine().GetFolderMp2Ps());
            m_frmMainForm.SetXboxTextBoxEleven(settings.GetRunSettings().GetPs3Mine().GetFolderMp2Ts());
            m_frmMainForm.SetPs3TextBoxThree(settings.GetRunSettings().GetPs3Mine().GetFolderMp4());
            m_frmMainForm.SetPs3TextBoxFour(settings.GetRunSettings().GetPs3Mine().GetFolderAvc());
            m_frmMainForm.SetXboxTextBoxTen(settings.GetRunSettings().GetPs3Mine().GetFolderFlv());
            m_frmMainForm.SetXboxTextBoxSeven(settings.GetRunSettings().GetPs3Mine().GetDeviceFolder());

            m_frmMainForm.SetPs3TextBoxFive(settings.GetRunSettings().GetDsMine().GetFolderMp4());
            m_frmMainForm.SetXboxTextBoxThree(settings.GetRunSettings().GetDsMine().GetDeviceFolder());

            m_frmMainForm.SetWiiTextBoxOne(settings.GetRunSettings().GetWiiMine().GetFolderMjpg());
            m_frmMainForm.SetWiiTextBoxTwo(settings.GetRunSettings().GetWiiMine().GetFolderFlv());
            m_frmMainForm.SetXboxTextBoxEight(settings.GetRunSettings().GetWiiMine().GetDeviceFolder());

            m_frmMainForm.SetExtraTextBoxOne(settings.GetRunSettings().GetXbox360Mine().GetFolderMp4());
            m_frmMainForm.SetExtraTextBoxTwo(settings.GetRunSettings().GetXbox360Mine().GetFolderH264());
            m_frmMainForm.SetXboxTextBoxOne(settings.GetRunSettings().GetXbox360Mine().GetFolderMp2Ps());
            m_frmMainForm.SetXboxTextBoxTwo(settings.GetRunSettings().GetXbox360Mine().GetFolderWmv());
            m_frmMainForm.SetXboxTextBoxNine(settings.GetRunSettings().GetXbox360Mine().GetDeviceFolder());

            // The stored device and profile are then applied to further selectors and tabs. All
            // these calls come after the field setters above.
            m_frmMainForm.SelectFormat2(settings.GetRunSettings().GetMainRuntimeSettings().GetDevice());
            m_frmMainForm.SelectSubFormat(settings.GetRunSettings().GetMainRuntimeSettings().GetProfile());

            m_frmMainForm.SelectDeviceTab(settings.GetRunSettings().GetMainRuntimeSettings().GetDevice());
            m_frmMainForm.SelectPspListTab(settings.GetRunSettings().GetMainRuntimeSettings().GetDevice());
            m_frmMainForm.SelectProfile(settings.GetRunSettings().GetMainRuntimeSettings().GetDevice());
            m_frmMainForm.SelectItem(settings.GetRunSettings().GetMainRuntimeSettings().GetProfile());

            // The queue timer is restarted last, after every field and selection has been set.
            m_frmMainForm.RestartQueueTimer();
        }

        /// <summary>
        /// This method applies the default quality and the PSP settings to the main form.
        /// </summary>
        public void SaveSettingsToForm(Zalnetra.Settings.AppSettings settings)
        {
            // Uses the same device and profile selectors as LoadSettingsToForm, without the
            // priority, window, column and other device fields.
            m_frmMainForm.SelectFormat(settings.GetRunSettings().GetMainRuntimeSettings().GetDevice());
            m_frmMainForm.SelectQuality(settings.GetRunSettings().GetMainRuntimeSettings().GetProfile());
            m_frmMainForm.SelectSubFormat(settings.GetRunSettings().GetMainRuntimeSettings().GetProfile());
            m_frmMainForm.SelectItem(settings.GetRunSettings().GetMainRuntimeSettings().GetProfile());

            // Writes the three GetPspMine values that SaveConversionSettings sets: drive, firmware
            // and legacy video.
            m_frmMainForm.SetXboxTextBoxFive(settings.GetRunSettings().GetPspMine().GetDeviceFolder());
            m_frmMainForm.SetIPhoneComboBox(settings.GetRunSettings().GetPspMine().GetFirmware());
            m_frmMainForm.SetXboxCheckBoxOne(settings.GetRunSettings().GetPspMine().GetLegacyVideo());

            // As in ApplySettingsVisibility, the PSP is added only with a non-empty drive.
            if (settings.GetRunSettings().GetPspMine().GetDeviceFolder() != "")
            {
                m_frmMainForm.AddPspDevice();
            }
        }

        /// <summary>
        /// This method shows the stored PSP limit on the main form.
        /// </summary>
        public void UpdateDisplayName(Zalnetra.Settings.AppSettings settings)
        {
            // Applies the same field and conversion as the limit line in LoadSettingsToForm, so
            // this one value can be refreshed alone.
            m_frmMainForm.SetXboxTextBoxSix(settings.GetRunSettings().GetPspMine().GetChan().ToString());
        }
        #endregion
    }
}
