/*
 * Builds one stored preset from a few wizard choices and saves it again. The single method first
 * reads every field of the preset under a fixed name for the device shown in formatComboBox. It
 * then runs at most one device branch, because each branch compares the device text with a
 * different literal and the text is read only once. That branch overwrites some fields according
 * to five selection strings and, in one branch, two more form controls. Last, all the fields are
 * passed back in one UpdateConversion call. All reads come before any change, and only the one
 * write follows them. Inside a branch the order of the if statements matters, because a later
 * matching assignment replaces an earlier one.
 */
using System;
using System.Windows.Forms;

namespace Zalnetra
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Builds the "VideoWizard" preset for the device chosen in formatComboBox and writes it
		/// back through conversionQueue.UpdateConversion. Every field is first loaded from the stored
		/// preset, and then only the fields a branch assigns are changed. Any field, device or
		/// selection value that no branch matches is saved back unchanged. The selection strings
		/// are compared with ==, which is exact and case-sensitive. For example, "H264" or "VGA"
		/// matches nothing, so the stored codec or resolution stays as it was.
		/// </summary>
		private void ApplyDeviceProfile(string Codec_Selection, string Image_Selection, string Quality_Selection, string Advanced_Selection, string Audio_Selection)
		{
			// Device is captured once, so every getter call, every branch test and the final write
			// use the same text. At most one branch runs, since the branch literals are all
			// different and Device is never reassigned.
			string Device = formatComboBox.Text;
			// Besides being the lookup key, Preset_Name fills both the second and third argument
			// positions of UpdateConversion.
			string Preset_Name = "VideoWizard";
			// These reads seed the fields that no branch touches. Dropping any one of them would
			// leave nothing to pass for that position in UpdateConversion. Preset_Name is both the key
			// read from here and the name saved at the end, so the wizard always overwrites its
			// own preset.
			string Input_Encoder_Value = conversionQueue.GetOutputPath(Device, Preset_Name);
			// The 45 values are passed to UpdateConversion in exactly the order they are read
			// here. The value from the nth getter therefore goes back into the nth setting slot.
			// Adding, removing or moving a read without making the same change to the argument
			// list shifts every later setting into the wrong slot.
			string Input_Setting_02_Value = conversionQueue.GetDuration(Device, Preset_Name);
			string Input_Setting_03_Value = conversionQueue.GetFrameRate(Device, Preset_Name);
			string Input_Codec_Value = conversionQueue.GetFormat(Device, Preset_Name);
			string Input_Profile_Value = conversionQueue.GetCodec(Device, Preset_Name);
			string Input_Level_Value = conversionQueue.GetContainer(Device, Preset_Name);
			string Input_Setting_07_Value = conversionQueue.GetSource(Device, Preset_Name);
			string Input_Video_Bitrate_Value = conversionQueue.GetWidth(Device, Preset_Name);
			string Input_Setting_09_Value = conversionQueue.GetHeight(Device, Preset_Name);
			string Input_Setting_10_Value = conversionQueue.GetFileSize(Device, Preset_Name);
			// Variable names here don't follow the getter that fills them. Input_Width_Value holds
			// what GetAudioBitrate returns, and Input_Height_Value holds GetVideoBitrate. Below,
			// Input_Audio_Bitrate_Value holds GetAudioTrack and Input_CABAC_Value holds IsMuxed. A
			// branch's assignment is stored according to the variable's argument position,
			// whatever its name says.
			string Input_Width_Value = conversionQueue.GetAudioBitrate(Device, Preset_Name);
			string Input_Height_Value = conversionQueue.GetVideoBitrate(Device, Preset_Name);
			string Input_Setting_13_Value = conversionQueue.GetPreset(Device, Preset_Name);
			string Input_Framerate_Value = conversionQueue.GetVolume(Device, Preset_Name);
			// Of the eight bool settings, only Input_Setting_19_Value and Input_CABAC_Value are
			// ever changed by a branch. The other six bools always go back exactly as read.
			bool Input_Setting_15_Value = conversionQueue.IsEnabled(Device, Preset_Name);
			string Input_Resolution_Value = conversionQueue.GetTitle(Device, Preset_Name);
			bool Input_Setting_17_Value = conversionQueue.IsLocked(Device, Preset_Name);
			bool Input_Setting_18_Value = conversionQueue.IsDeinterlaced(Device, Preset_Name);
			bool Input_Setting_19_Value = conversionQueue.IsTwoPass(Device, Preset_Name);
			string Input_Setting_20_Value = conversionQueue.GetRotation(Device, Preset_Name);
			string Input_Setting_21_Value = conversionQueue.GetCropTop(Device, Preset_Name);
			string Input_Setting_22_Value = conversionQueue.GetCropBottom(Device, Preset_Name);
			string Input_Setting_23_Value = conversionQueue.GetCropLeft(Device, Preset_Name);
			string Input_Setting_24_Value = conversionQueue.GetCropRight(Device, Preset_Name);
			string Input_Setting_25_Value = conversionQueue.GetDelay(Device, Preset_Name);
			string Input_Setting_26_Value = conversionQueue.GetStartTime(Device, Preset_Name);
			string Input_Setting_27_Value = conversionQueue.GetEndTime(Device, Preset_Name);
			string Input_Extra_Arguments_Value = conversionQueue.GetAspect(Device, Preset_Name);
			bool Input_Setting_29_Value = conversionQueue.IsAutoCrop(Device, Preset_Name);
			bool Input_Setting_30_Value = conversionQueue.IsCopyAudio(Device, Preset_Name);
			string Input_Setting_31_Value = conversionQueue.GetSubtitleIndex(Device, Preset_Name);
			bool Input_Setting_32_Value = conversionQueue.IsSubtitleBurned(Device, Preset_Name);
			// Input_Buffer_Size_Value, Input_Max_Bitrate_Value and Input_Keyframe_Interval_Value
			// are always assigned together in the branches below, so after any block that sets one
			// of them, all three reflect that same block.
			string Input_Buffer_Size_Value = conversionQueue.GetQuality(Device, Preset_Name);
			string Input_Setting_34_Value = conversionQueue.GetThreads(Device, Preset_Name);
			string Input_Max_Bitrate_Value = conversionQueue.GetSampleRate(Device, Preset_Name);
			string Input_Keyframe_Interval_Value = conversionQueue.GetDeblock(Device, Preset_Name);
			string Input_Setting_37_Value = conversionQueue.GetProfile(Device, Preset_Name);
			bool Input_CABAC_Value = conversionQueue.IsMuxed(Device, Preset_Name);
			string Input_Setting_39_Value = conversionQueue.GetOutputFolder(Device, Preset_Name);
			string Input_Setting_40_Value = conversionQueue.GetAudioCodec(Device, Preset_Name);
			string Input_Audio_Bitrate_Value = conversionQueue.GetAudioTrack(Device, Preset_Name);
			string Input_Setting_42_Value = conversionQueue.GetChannelLayout(Device, Preset_Name);
			string Input_Audio_Samplerate_Value = conversionQueue.GetSampleFormat(Device, Preset_Name);
			string Input_Setting_44_Value = conversionQueue.GetLevel(Device, Preset_Name);
			string Input_Setting_45_Value = conversionQueue.GetLanguage(Device, Preset_Name);
			// In the first device branch, the codec choice decides the codec, profile and CABAC
			// flag. Codec and image together decide the level and the encoder block, and quality,
			// codec and image decide the video bitrate. For example, "h264" with "qvga" gives
			// "H.264", "Baseline Profile", CABAC false, "Level 1.3" and "320x240".
			if (Device == "iPod")
			{
				// These are separate ifs, not else-ifs, so an unrecognised Codec_Selection leaves
				// codec, profile and level as stored. The image tests further down still run on
				// their own: a codec of "" with "vga" keeps the stored codec but sets the
				// resolution to "640x480".
				if (Codec_Selection == "mpeg4sp")
					Input_Codec_Value = "MPEG-4";
				if (Codec_Selection == "h264")
					Input_Codec_Value = "H.264";
				if (Codec_Selection == "mpeg4sp")
					Input_Profile_Value = "Simple Profile";
				if (Codec_Selection == "h264")
				{
					Input_Profile_Value = "Baseline Profile";
					Input_CABAC_Value = false;
				}
				if (Codec_Selection == "mpeg4sp")
					Input_Level_Value = "Unrestricted";
				// The single & evaluates both comparisons every time; since == on strings has no
				// side effects, the result equals that of &&. For "h264" with an image other than
				// "qvga" or "vga", the profile becomes Baseline but the level keeps its stored
				// value.
				if (Codec_Selection == "h264" & Image_Selection == "qvga")
					Input_Level_Value = "Level 1.3";
				if (Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Level_Value = "Level 3";
				if (Image_Selection == "qvga")
					Input_Resolution_Value = "320x240";
				if (Image_Selection == "vga")
					Input_Resolution_Value = "640x480";
				// Each encoder block sets the extra arguments plus the buffer, max and keyframe
				// fields together. The two mpeg4sp blocks don't test Image_Selection, so mpeg4sp
				// gets "2500"/"2500"/"250" at any resolution. An Advanced_Selection other than
				// "on" or "off" matches no block, so all four fields stay as stored.
				if (Advanced_Selection == "off" & Codec_Selection == "mpeg4sp")
				{
					Input_Extra_Arguments_Value = "";
					Input_Buffer_Size_Value = "2500";
					Input_Max_Bitrate_Value = "2500";
					Input_Keyframe_Interval_Value = "250";
				}
				if (Advanced_Selection == "on" & Codec_Selection == "mpeg4sp")
				{
					Input_Extra_Arguments_Value = "-flags +aic+mv4+trell -mbd 2 -cmp 2 -subcmp 2";
					Input_Buffer_Size_Value = "2500";
					Input_Max_Bitrate_Value = "2500";
					Input_Keyframe_Interval_Value = "250";
				}
				if (Advanced_Selection == "off" & Codec_Selection == "h264" & Image_Selection == "qvga")
				{
					Input_Extra_Arguments_Value = "";
					Input_Buffer_Size_Value = "2000";
					Input_Max_Bitrate_Value = "768";
					Input_Keyframe_Interval_Value = "250";
				}
				// This "on" string differs from the vga one further down only by the added
				// "-flags2 +mixed_refs" and by "-refs 5" in place of "-refs 1".
				if (Advanced_Selection == "on" & Codec_Selection == "h264" & Image_Selection == "qvga")
				{
					Input_Extra_Arguments_Value = "-flags +loop -cmp +chroma -partitions +parti4x4+partp4x4+partp8x8+partb8x8 -flags2 +mixed_refs -me umh -subq 7 -trellis 2 -refs 5 -me_range 16 -keyint_min 25 -sc_threshold 40 -i_qfactor 0.71 -rc_eq \"blurCplx^(1-qComp)\" -qcomp 0.6 -qmin 10 -qmax 51 -qdiff 4";
					Input_Buffer_Size_Value = "2000";
					Input_Max_Bitrate_Value = "768";
					Input_Keyframe_Interval_Value = "250";
				}
				// With h264 at vga, the buffer and max rise to "10000" and the keyframe interval
				// to "300", against "2000"/"768"/"250" at qvga.
				if (Advanced_Selection == "off" & Codec_Selection == "h264" & Image_Selection == "vga")
				{
					Input_Extra_Arguments_Value = "";
					Input_Buffer_Size_Value = "10000";
					Input_Max_Bitrate_Value = "10000";
					Input_Keyframe_Interval_Value = "300";
				}
				if (Advanced_Selection == "on" & Codec_Selection == "h264" & Image_Selection == "vga")
				{
					Input_Extra_Arguments_Value = "-flags +loop -cmp +chroma -partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2 -refs 1 -me_range 16 -keyint_min 25 -sc_threshold 40 -i_qfactor 0.71 -rc_eq \"blurCplx^(1-qComp)\" -qcomp 0.6 -qmin 10 -qmax 51 -qdiff 4";
					Input_Buffer_Size_Value = "10000";
					Input_Max_Bitrate_Value = "10000";
					Input_Keyframe_Interval_Value = "300";
				}
				// The video bitrate table covers four quality values times two codecs times two
				// images, 16 cases, and exactly one matches when all three selections are
				// recognised. For "best" at vga, mpeg4sp gives "2048" while h264 gives "1408". If
				// any of the three selections is unrecognised, the stored bitrate is kept.
				if (Quality_Selection == "basic" & Codec_Selection == "mpeg4sp" & Image_Selection == "qvga")
					Input_Video_Bitrate_Value = "512";
				if (Quality_Selection == "medium" & Codec_Selection == "mpeg4sp" & Image_Selection == "qvga")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "high" & Codec_Selection == "mpeg4sp" & Image_Selection == "qvga")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "best" & Codec_Selection == "mpeg4sp" & Image_Selection == "qvga")
					Input_Video_Bitrate_Value = "1536";
				if (Quality_Selection == "basic" & Codec_Selection == "mpeg4sp" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "medium" & Codec_Selection == "mpeg4sp" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "high" & Codec_Selection == "mpeg4sp" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1536";
				if (Quality_Selection == "best" & Codec_Selection == "mpeg4sp" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "2048";
				if (Quality_Selection == "basic" & Codec_Selection == "h264" & Image_Selection == "qvga")
					Input_Video_Bitrate_Value = "384";
				if (Quality_Selection == "medium" & Codec_Selection == "h264" & Image_Selection == "qvga")
					Input_Video_Bitrate_Value = "512";
				if (Quality_Selection == "high" & Codec_Selection == "h264" & Image_Selection == "qvga")
					Input_Video_Bitrate_Value = "640";
				if (Quality_Selection == "best" & Codec_Selection == "h264" & Image_Selection == "qvga")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "basic" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "512";
				if (Quality_Selection == "medium" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "high" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "best" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1408";
				// Audio bitrate depends only on Audio_Selection. The ladder "64", "96", "128",
				// "160" is the same in the first six device branches; the last branch uses a
				// higher one.
				if (Audio_Selection == "basic")
					Input_Audio_Bitrate_Value = "64";
				if (Audio_Selection == "medium")
					Input_Audio_Bitrate_Value = "96";
				if (Audio_Selection == "high")
					Input_Audio_Bitrate_Value = "128";
				if (Audio_Selection == "best")
					Input_Audio_Bitrate_Value = "160";
			}
			// The second branch repeats the first, but its image keys are "native" and "vga". A
			// "qvga" selection matches no image test here, so resolution, h264 level, h264 encoder
			// block and video bitrate all stay stored. The mpeg4sp codec, profile, level and
			// encoder block still apply.
			if (Device == "iPhone")
			{
				if (Codec_Selection == "mpeg4sp")
					Input_Codec_Value = "MPEG-4";
				if (Codec_Selection == "h264")
					Input_Codec_Value = "H.264";
				if (Codec_Selection == "mpeg4sp")
					Input_Profile_Value = "Simple Profile";
				if (Codec_Selection == "h264")
				{
					Input_Profile_Value = "Baseline Profile";
					Input_CABAC_Value = false;
				}

				if (Codec_Selection == "mpeg4sp")
					Input_Level_Value = "Unrestricted";
				// "native" with h264 gives "Level 2.1", and the resolution test below gives
				// "480x320".
				if (Codec_Selection == "h264" & Image_Selection == "native")
					Input_Level_Value = "Level 2.1";
				if (Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Level_Value = "Level 3";
				if (Image_Selection == "native")
					Input_Resolution_Value = "480x320";
				if (Image_Selection == "vga")
					Input_Resolution_Value = "640x480";
				if (Advanced_Selection == "off" & Codec_Selection == "mpeg4sp")
				{
					Input_Extra_Arguments_Value = "";
					Input_Buffer_Size_Value = "2500";
					Input_Max_Bitrate_Value = "2500";
					Input_Keyframe_Interval_Value = "250";
				}
				if (Advanced_Selection == "on" & Codec_Selection == "mpeg4sp")
				{
					Input_Extra_Arguments_Value = "-flags +aic+mv4+trell -mbd 2 -cmp 2 -subcmp 2";
					Input_Buffer_Size_Value = "2500";
					Input_Max_Bitrate_Value = "2500";
					Input_Keyframe_Interval_Value = "250";
				}
				// At native size, h264 uses "4000" for buffer and max with keyframe "250", between
				// the mpeg4sp values and the vga h264 values.
				if (Advanced_Selection == "off" & Codec_Selection == "h264" & Image_Selection == "native")
				{
					Input_Extra_Arguments_Value = "";
					Input_Buffer_Size_Value = "4000";
					Input_Max_Bitrate_Value = "4000";
					Input_Keyframe_Interval_Value = "250";
				}
				if (Advanced_Selection == "on" & Codec_Selection == "h264" & Image_Selection == "native")
				{
					Input_Extra_Arguments_Value = "-flags +loop -cmp +chroma -partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2 -refs 1 -me_range 16 -keyint_min 25 -sc_threshold 40 -i_qfactor 0.71 -rc_eq \"blurCplx^(1-qComp)\" -qcomp 0.6 -qmin 10 -qmax 51 -qdiff 4";
					Input_Buffer_Size_Value = "4000";
					Input_Max_Bitrate_Value = "4000";
					Input_Keyframe_Interval_Value = "250";
				}
				if (Advanced_Selection == "off" & Codec_Selection == "h264" & Image_Selection == "vga")
				{
					Input_Extra_Arguments_Value = "";
					Input_Buffer_Size_Value = "10000";
					Input_Max_Bitrate_Value = "10000";
					Input_Keyframe_Interval_Value = "300";
				}
				if (Advanced_Selection == "on" & Codec_Selection == "h264" & Image_Selection == "vga")
				{
					Input_Extra_Arguments_Value = "-flags +loop -cmp +chroma -partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2 -refs 1 -me_range 16 -keyint_min 25 -sc_threshold 40 -i_qfactor 0.71 -rc_eq \"blurCplx^(1-qComp)\" -qcomp 0.6 -qmin 10 -qmax 51 -qdiff 4";
					Input_Buffer_Size_Value = "10000";
					Input_Max_Bitrate_Value = "10000";
					Input_Keyframe_Interval_Value = "300";
				}
				// Here h264 bitrates match mpeg4sp at each size: native runs "512" to "1536", and
				// vga runs "768" to "2048". In the first branch h264 was lower than mpeg4sp at
				// each step.
				if (Quality_Selection == "basic" & Codec_Selection == "mpeg4sp" & Image_Selection == "native")
					Input_Video_Bitrate_Value = "512";
				if (Quality_Selection == "medium" & Codec_Selection == "mpeg4sp" & Image_Selection == "native")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "high" & Codec_Selection == "mpeg4sp" & Image_Selection == "native")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "best" & Codec_Selection == "mpeg4sp" & Image_Selection == "native")
					Input_Video_Bitrate_Value = "1536";
				if (Quality_Selection == "basic" & Codec_Selection == "mpeg4sp" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "medium" & Codec_Selection == "mpeg4sp" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "high" & Codec_Selection == "mpeg4sp" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1536";
				if (Quality_Selection == "best" & Codec_Selection == "mpeg4sp" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "2048";
				if (Quality_Selection == "basic" & Codec_Selection == "h264" & Image_Selection == "native")
					Input_Video_Bitrate_Value = "512";
				if (Quality_Selection == "medium" & Codec_Selection == "h264" & Image_Selection == "native")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "high" & Codec_Selection == "h264" & Image_Selection == "native")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "best" & Codec_Selection == "h264" & Image_Selection == "native")
					Input_Video_Bitrate_Value = "1536";
				if (Quality_Selection == "basic" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "medium" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "high" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1536";
				if (Quality_Selection == "best" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "2048";
				if (Audio_Selection == "basic")
					Input_Audio_Bitrate_Value = "64";
				if (Audio_Selection == "medium")
					Input_Audio_Bitrate_Value = "96";
				if (Audio_Selection == "high")
					Input_Audio_Bitrate_Value = "128";
				if (Audio_Selection == "best")
					Input_Audio_Bitrate_Value = "160";
			}
			// The third branch uses "vga" and "720p". With h264, profile and CABAC now depend on
			// the image: vga gives Baseline with CABAC false, and 720p gives Main with CABAC true.
			// For h264 with any other image, both stay as stored. For mpeg4sp the profile is
			// Simple at any image, and CABAC is left as stored.
			if (Device == "AppleTV")
			{
				if (Codec_Selection == "mpeg4sp")
					Input_Codec_Value = "MPEG-4";
				if (Codec_Selection == "h264")
					Input_Codec_Value = "H.264";
				if (Codec_Selection == "mpeg4sp")
					Input_Profile_Value = "Simple Profile";
				if (Codec_Selection == "h264" & Image_Selection == "vga")
				{
					Input_Profile_Value = "Baseline Profile";
					Input_CABAC_Value = false;
				}
				if (Codec_Selection == "h264" & Image_Selection == "720p")
				{
					Input_Profile_Value = "Main Profile";
					Input_CABAC_Value = true;
				}
				if (Codec_Selection == "mpeg4sp")
					Input_Level_Value = "Unrestricted";
				if (Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Level_Value = "Level 3";
				if (Codec_Selection == "h264" & Image_Selection == "720p")
					Input_Level_Value = "Level 3.1";
				// Order matters here. For mpeg4sp with "720p", the test two steps down sets
				// "1280x720" and then the next test replaces it with "640x480". Moving that
				// override above the 720p test would leave "1280x720".
				if (Image_Selection == "vga")
					Input_Resolution_Value = "640x480";
				if (Image_Selection == "720p")
					Input_Resolution_Value = "1280x720";
				if (Codec_Selection == "mpeg4sp" & Image_Selection == "720p")
					Input_Resolution_Value = "640x480";
				if (Advanced_Selection == "off" & Codec_Selection == "mpeg4sp")
				{
					Input_Extra_Arguments_Value = "";
					Input_Buffer_Size_Value = "2500";
					Input_Max_Bitrate_Value = "2500";
					Input_Keyframe_Interval_Value = "250";
				}
				if (Advanced_Selection == "on" & Codec_Selection == "mpeg4sp")
				{
					Input_Extra_Arguments_Value = "-flags +aic+mv4+trell -mbd 2 -cmp 2 -subcmp 2";
					Input_Buffer_Size_Value = "2500";
					Input_Max_Bitrate_Value = "2500";
					Input_Keyframe_Interval_Value = "250";
				}
				if (Advanced_Selection == "off" & Codec_Selection == "h264" & Image_Selection == "vga")
				{
					Input_Extra_Arguments_Value = "";
					Input_Buffer_Size_Value = "10000";
					Input_Max_Bitrate_Value = "10000";
					Input_Keyframe_Interval_Value = "300";
				}
				if (Advanced_Selection == "on" & Codec_Selection == "h264" & Image_Selection == "vga")
				{
					Input_Extra_Arguments_Value = "-flags +loop -cmp +chroma -partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2 -refs 1 -me_range 16 -keyint_min 25 -sc_threshold 40 -i_qfactor 0.71 -rc_eq \"blurCplx^(1-qComp)\" -qcomp 0.6 -qmin 10 -qmax 51 -qdiff 4";
					Input_Buffer_Size_Value = "10000";
					Input_Max_Bitrate_Value = "10000";
					Input_Keyframe_Interval_Value = "300";
				}
				// The 720p "on" string drops "partp4x4" from the partitions list compared with the
				// vga string, and both 720p blocks use "14000" for buffer and max.
				if (Advanced_Selection == "off" & Codec_Selection == "h264" & Image_Selection == "720p")
				{
					Input_Extra_Arguments_Value = "";
					Input_Buffer_Size_Value = "14000";
					Input_Max_Bitrate_Value = "14000";
					Input_Keyframe_Interval_Value = "300";
				}
				if (Advanced_Selection == "on" & Codec_Selection == "h264" & Image_Selection == "720p")
				{
					Input_Extra_Arguments_Value = "-flags +loop -cmp +chroma -partitions +parti4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2 -refs 1 -me_range 16 -keyint_min 25 -sc_threshold 40 -i_qfactor 0.71 -rc_eq \"blurCplx^(1-qComp)\" -qcomp 0.6 -qmin 10 -qmax 51 -qdiff 4";
					Input_Buffer_Size_Value = "14000";
					Input_Max_Bitrate_Value = "14000";
					Input_Keyframe_Interval_Value = "300";
				}

				// mpeg4sp bitrates here ignore Image_Selection. Any image, including "720p" (which
				// the resolution override turns into 640x480), gets "768", "1024", "1536" or
				// "2048" by quality.
				if (Quality_Selection == "basic" & Codec_Selection == "mpeg4sp")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "medium" & Codec_Selection == "mpeg4sp")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "high" & Codec_Selection == "mpeg4sp")
					Input_Video_Bitrate_Value = "1536";
				if (Quality_Selection == "best" & Codec_Selection == "mpeg4sp")
					Input_Video_Bitrate_Value = "2048";
				if (Quality_Selection == "basic" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "512";
				if (Quality_Selection == "medium" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "high" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "best" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1408";
				// h264 at 720p climbs in steps of 1024 from "1024" to "4096", the only ladder in
				// this branch that isn't shared with the vga rows.
				if (Quality_Selection == "basic" & Codec_Selection == "h264" & Image_Selection == "720p")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "medium" & Codec_Selection == "h264" & Image_Selection == "720p")
					Input_Video_Bitrate_Value = "2048";
				if (Quality_Selection == "high" & Codec_Selection == "h264" & Image_Selection == "720p")
					Input_Video_Bitrate_Value = "3072";
				if (Quality_Selection == "best" & Codec_Selection == "h264" & Image_Selection == "720p")
					Input_Video_Bitrate_Value = "4096";
				if (Audio_Selection == "basic")
					Input_Audio_Bitrate_Value = "64";
				if (Audio_Selection == "medium")
					Input_Audio_Bitrate_Value = "96";
				if (Audio_Selection == "high")
					Input_Audio_Bitrate_Value = "128";
				if (Audio_Selection == "best")
					Input_Audio_Bitrate_Value = "160";
			}
			// The fourth branch is built differently. It also reads iPhoneComboBox.Text and
			// shortcutsEnabledCheck.Checked, and it sets Input_Encoder_Value,
			// Input_Framerate_Value, Input_Audio_Samplerate_Value, Input_Setting_19_Value,
			// Input_Width_Value and Input_Height_Value. It never touches Input_Resolution_Value,
			// so that field is saved as stored.
			if (Device == "PSP")
			{
				// This replaces the parameter before any codec test, so every later check in this
				// branch sees "mpeg4sp" whatever the caller passed. For example, "h264" with text
				// beginning "1" ends up as "MPEG-4", "Simple Profile", "2500" buffer and the
				// mpeg4sp bitrate rows. Only the local copy changes; the caller's string is not
				// affected.
				if (iPhoneComboBox.Text.StartsWith("1"))
					Codec_Selection = "mpeg4sp";

				// Both paths set the encoder string, frame rate and Input_Setting_19_Value.
				// Checked gives "29.97" and false, while unchecked gives "0" and true. Unchecked
				// also sets the sample rate to "0". When checked, the sample rate is set only for
				// the two known codecs, and any other codec keeps the stored rate.
				if (shortcutsEnabledCheck.Checked)
				{
					Input_Encoder_Value = "PSP 1-Pass - FFmpeg_MH MI";
					Input_Framerate_Value = "29.97";
					// Because this runs after the codec override above, a forced "mpeg4sp" gets
					// "24000" here and never "48000".
					if (Codec_Selection == "mpeg4sp")
						Input_Audio_Samplerate_Value = "24000";
					if (Codec_Selection == "h264")
						Input_Audio_Samplerate_Value = "48000";
					Input_Setting_19_Value = false;
				}
				else
				{
					Input_Encoder_Value = "PSP 1-Pass - FFmpeg MIMB";
					Input_Framerate_Value = "0";
					Input_Audio_Samplerate_Value = "0";
					Input_Setting_19_Value = true;
				}

				// Unlike the other branches, codec, profile, level, CABAC and the buffer, max and
				// keyframe fields are set in one block per codec, with no test on image or
				// Advanced_Selection. h264 is stored as "MPEG-4 AVC" here, not "H.264". Under
				// mpeg4sp, CABAC is set to false explicitly.
				if (Codec_Selection == "mpeg4sp")
				{
					Input_Codec_Value = "MPEG-4";
					Input_Profile_Value = "Simple Profile";
					Input_Level_Value = "Unrestricted";
					Input_CABAC_Value = false;
					Input_Buffer_Size_Value = "2500";
					Input_Max_Bitrate_Value = "2500";
					Input_Keyframe_Interval_Value = "250";
				}
				if (Codec_Selection == "h264")
				{
					Input_Codec_Value = "MPEG-4 AVC";
					Input_Profile_Value = "Main Profile";
					Input_Level_Value = "Level 2.1";
					Input_CABAC_Value = true;
					Input_Buffer_Size_Value = "4000";
					Input_Max_Bitrate_Value = "4000";
					Input_Keyframe_Interval_Value = "250";
				}
				// Size goes into Input_Width_Value and Input_Height_Value in this branch, not into
				// a "WxH" resolution string. "vga" gives "368" by "208".
				if (Image_Selection == "qvga")
				{
					Input_Width_Value = "320";
					Input_Height_Value = "240";
				}
				if (Image_Selection == "vga")
				{
					Input_Width_Value = "368";
					Input_Height_Value = "208";
				}
				// This overrides the vga size, so it must come after the plain vga test. It
				// applies only to h264 at vga when the text starts with "3" but not with "3.0" or
				// "3.1". For example, "3.50" gives "480" by "272", while "3.10" keeps "368" by
				// "208".
				if (iPhoneComboBox.Text.StartsWith("3") & !iPhoneComboBox.Text.StartsWith("3.0") & !iPhoneComboBox.Text.StartsWith("3.1") & Codec_Selection == "h264" & Image_Selection == "vga")
				{
					Input_Width_Value = "480";
					Input_Height_Value = "272";
				}
				// Only the extra arguments depend on Advanced_Selection in this branch; the
				// buffer, max and keyframe values were already fixed by the codec block above.
				if (Advanced_Selection == "off" & Codec_Selection == "mpeg4sp")
					Input_Extra_Arguments_Value = "";
				if (Advanced_Selection == "on" & Codec_Selection == "mpeg4sp")
					Input_Extra_Arguments_Value = "-flags +aic+mv4+trell -mbd 2 -cmp 2 -subcmp 2";
				if (Advanced_Selection == "off" & Codec_Selection == "h264" & Image_Selection == "qvga")
					Input_Extra_Arguments_Value = "";
				if (Advanced_Selection == "on" & Codec_Selection == "h264" & Image_Selection == "qvga")
					Input_Extra_Arguments_Value = "-flags +loop -cmp +chroma -partitions +parti4x4+partp4x4+partp8x8+partb8x8 -flags2 +mixed_refs -me umh -subq 7 -trellis 2 -refs 5 -me_range 16 -keyint_min 25 -sc_threshold 40 -i_qfactor 0.71 -rc_eq \"blurCplx^(1-qComp)\" -qcomp 0.6 -qmin 10 -qmax 51 -qdiff 4";
				if (Advanced_Selection == "off" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Extra_Arguments_Value = "";
				if (Advanced_Selection == "on" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Extra_Arguments_Value = "-flags +loop -cmp +chroma -partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2 -refs 1 -me_range 16 -keyint_min 25 -sc_threshold 40 -i_qfactor 0.71 -rc_eq \"blurCplx^(1-qComp)\" -qcomp 0.6 -qmin 10 -qmax 51 -qdiff 4";
				// Both codecs share one table here: qvga runs "384", "512", "768", "1024" and vga
				// runs "512", "768", "1024", "1512". The block after the table can still lower
				// these values for mpeg4sp.
				if (Quality_Selection == "basic" & Codec_Selection == "mpeg4sp" & Image_Selection == "qvga")
					Input_Video_Bitrate_Value = "384";
				if (Quality_Selection == "medium" & Codec_Selection == "mpeg4sp" & Image_Selection == "qvga")
					Input_Video_Bitrate_Value = "512";
				if (Quality_Selection == "high" & Codec_Selection == "mpeg4sp" & Image_Selection == "qvga")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "best" & Codec_Selection == "mpeg4sp" & Image_Selection == "qvga")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "basic" & Codec_Selection == "mpeg4sp" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "512";
				if (Quality_Selection == "medium" & Codec_Selection == "mpeg4sp" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "high" & Codec_Selection == "mpeg4sp" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "best" & Codec_Selection == "mpeg4sp" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1512";
				if (Quality_Selection == "basic" & Codec_Selection == "h264" & Image_Selection == "qvga")
					Input_Video_Bitrate_Value = "384";
				if (Quality_Selection == "medium" & Codec_Selection == "h264" & Image_Selection == "qvga")
					Input_Video_Bitrate_Value = "512";
				if (Quality_Selection == "high" & Codec_Selection == "h264" & Image_Selection == "qvga")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "best" & Codec_Selection == "h264" & Image_Selection == "qvga")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "basic" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "512";
				if (Quality_Selection == "medium" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "high" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "best" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1512";
				// This block must follow the table so that its values win. When checked with
				// mpeg4sp (including a forced codec), vga "best" goes from "1512" to "768" and
				// qvga "high" from "768" to "640". qvga "basic" and "medium" have no override and
				// keep "384" and "512".
				if (shortcutsEnabledCheck.Checked & Codec_Selection == "mpeg4sp")
				{
					if (Quality_Selection == "high" & Image_Selection == "qvga")
						Input_Video_Bitrate_Value = "640";
					if (Quality_Selection == "best" & Image_Selection == "qvga")
						Input_Video_Bitrate_Value = "768";
					if (Quality_Selection == "basic" & Image_Selection == "vga")
						Input_Video_Bitrate_Value = "384";
					if (Quality_Selection == "medium" & Image_Selection == "vga")
						Input_Video_Bitrate_Value = "512";
					if (Quality_Selection == "high" & Image_Selection == "vga")
						Input_Video_Bitrate_Value = "640";
					if (Quality_Selection == "best" & Image_Selection == "vga")
						Input_Video_Bitrate_Value = "768";
				}
				if (Audio_Selection == "basic")
					Input_Audio_Bitrate_Value = "64";
				if (Audio_Selection == "medium")
					Input_Audio_Bitrate_Value = "96";
				if (Audio_Selection == "high")
					Input_Audio_Bitrate_Value = "128";
				if (Audio_Selection == "best")
					Input_Audio_Bitrate_Value = "160";
				// This runs after the ladder, so with the box checked "best" first gets "160" and
				// is then capped to "128". The other three levels are unchanged by the box.
				if (shortcutsEnabledCheck.Checked & Audio_Selection == "best")
					Input_Audio_Bitrate_Value = "128";
			}
			// The fifth branch follows the third, with "1080p" in place of "720p". h264 is stored
			// as "MPEG-4 AVC", and "1080p" gives "Level 4.1" and "1920x1080".
			if (Device == "PS3")
			{
				if (Codec_Selection == "mpeg4sp")
					Input_Codec_Value = "MPEG-4";
				if (Codec_Selection == "h264")
					Input_Codec_Value = "MPEG-4 AVC";
				if (Codec_Selection == "mpeg4sp")
					Input_Profile_Value = "Simple Profile";
				if (Codec_Selection == "h264" & Image_Selection == "vga")
				{
					Input_Profile_Value = "Baseline Profile";
					Input_CABAC_Value = false;
				}

				if (Codec_Selection == "h264" & Image_Selection == "1080p")
				{
					Input_Profile_Value = "Main Profile";
					Input_CABAC_Value = true;
				}
				if (Codec_Selection == "mpeg4sp")
					Input_Level_Value = "Unrestricted";
				if (Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Level_Value = "Level 3";
				if (Codec_Selection == "h264" & Image_Selection == "1080p")
					Input_Level_Value = "Level 4.1";
				if (Image_Selection == "vga")
					Input_Resolution_Value = "640x480";
				if (Image_Selection == "1080p")
					Input_Resolution_Value = "1920x1080";
				// Same ordering rule as in the third branch: mpeg4sp with "1080p" first gets
				// "1920x1080" and is then replaced with "640x480".
				if (Codec_Selection == "mpeg4sp" & Image_Selection == "1080p")
					Input_Resolution_Value = "640x480";
				if (Advanced_Selection == "off" & Codec_Selection == "mpeg4sp")
				{
					Input_Extra_Arguments_Value = "";
					Input_Buffer_Size_Value = "2500";
					Input_Max_Bitrate_Value = "2500";
					Input_Keyframe_Interval_Value = "250";
				}
				if (Advanced_Selection == "on" & Codec_Selection == "mpeg4sp")
				{
					Input_Extra_Arguments_Value = "-flags +aic+mv4+trell -mbd 2 -cmp 2 -subcmp 2";
					Input_Buffer_Size_Value = "2500";
					Input_Max_Bitrate_Value = "2500";
					Input_Keyframe_Interval_Value = "250";
				}
				if (Advanced_Selection == "off" & Codec_Selection == "h264" & Image_Selection == "vga")
				{
					Input_Extra_Arguments_Value = "";
					Input_Buffer_Size_Value = "10000";
					Input_Max_Bitrate_Value = "10000";
					Input_Keyframe_Interval_Value = "300";
				}
				if (Advanced_Selection == "on" & Codec_Selection == "h264" & Image_Selection == "vga")
				{
					Input_Extra_Arguments_Value = "-flags +loop -cmp +chroma -partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2 -refs 1 -me_range 16 -keyint_min 25 -sc_threshold 40 -i_qfactor 0.71 -rc_eq \"blurCplx^(1-qComp)\" -qcomp 0.6 -qmin 10 -qmax 51 -qdiff 4";
					Input_Buffer_Size_Value = "10000";
					Input_Max_Bitrate_Value = "10000";
					Input_Keyframe_Interval_Value = "300";
				}
				// 1080p h264 uses the same "14000"/"300" values and the same reduced partitions
				// string as 720p in the third branch.
				if (Advanced_Selection == "off" & Codec_Selection == "h264" & Image_Selection == "1080p")
				{
					Input_Extra_Arguments_Value = "";
					Input_Buffer_Size_Value = "14000";
					Input_Max_Bitrate_Value = "14000";
					Input_Keyframe_Interval_Value = "300";
				}
				if (Advanced_Selection == "on" & Codec_Selection == "h264" & Image_Selection == "1080p")
				{
					Input_Extra_Arguments_Value = "-flags +loop -cmp +chroma -partitions +parti4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2 -refs 1 -me_range 16 -keyint_min 25 -sc_threshold 40 -i_qfactor 0.71 -rc_eq \"blurCplx^(1-qComp)\" -qcomp 0.6 -qmin 10 -qmax 51 -qdiff 4";
					Input_Buffer_Size_Value = "14000";
					Input_Max_Bitrate_Value = "14000";
					Input_Keyframe_Interval_Value = "300";
				}
				// As in the third branch, mpeg4sp bitrates don't depend on the image, so "1080p"
				// and "vga" get the same values.
				if (Quality_Selection == "basic" & Codec_Selection == "mpeg4sp")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "medium" & Codec_Selection == "mpeg4sp")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "high" & Codec_Selection == "mpeg4sp")
					Input_Video_Bitrate_Value = "1536";
				if (Quality_Selection == "best" & Codec_Selection == "mpeg4sp")
					Input_Video_Bitrate_Value = "2048";
				if (Quality_Selection == "basic" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "512";
				if (Quality_Selection == "medium" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "high" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "best" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1408";
				// h264 at 1080p runs "2048", "3072", "4096", "5120", one step of 1024 above the
				// 720p ladder at each quality.
				if (Quality_Selection == "basic" & Codec_Selection == "h264" & Image_Selection == "1080p")
					Input_Video_Bitrate_Value = "2048";
				if (Quality_Selection == "medium" & Codec_Selection == "h264" & Image_Selection == "1080p")
					Input_Video_Bitrate_Value = "3072";
				if (Quality_Selection == "high" & Codec_Selection == "h264" & Image_Selection == "1080p")
					Input_Video_Bitrate_Value = "4096";
				if (Quality_Selection == "best" & Codec_Selection == "h264" & Image_Selection == "1080p")
					Input_Video_Bitrate_Value = "5120";
				if (Audio_Selection == "basic")
					Input_Audio_Bitrate_Value = "64";
				if (Audio_Selection == "medium")
					Input_Audio_Bitrate_Value = "96";
				if (Audio_Selection == "high")
					Input_Audio_Bitrate_Value = "128";
				if (Audio_Selection == "best")
					Input_Audio_Bitrate_Value = "160";
			}
			// The sixth branch matches the fifth except in two places: h264 is stored as "H.264",
			// and mpeg4sp with "1080p" is reduced to "1280x720" rather than "640x480".
			if (Device == "Xbox360")
			{
				if (Codec_Selection == "mpeg4sp")
					Input_Codec_Value = "MPEG-4";
				if (Codec_Selection == "h264")
					Input_Codec_Value = "H.264";
				if (Codec_Selection == "mpeg4sp")
					Input_Profile_Value = "Simple Profile";
				if (Codec_Selection == "h264" & Image_Selection == "vga")
				{
					Input_Profile_Value = "Baseline Profile";
					Input_CABAC_Value = false;
				}
				if (Codec_Selection == "h264" & Image_Selection == "1080p")
				{
					Input_Profile_Value = "Main Profile";
					Input_CABAC_Value = true;
				}
				if (Codec_Selection == "mpeg4sp")
					Input_Level_Value = "Unrestricted";
				if (Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Level_Value = "Level 3";
				if (Codec_Selection == "h264" & Image_Selection == "1080p")
					Input_Level_Value = "Level 4.1";
				if (Image_Selection == "vga")
					Input_Resolution_Value = "640x480";
				if (Image_Selection == "1080p")
					Input_Resolution_Value = "1920x1080";
				// Trace for mpeg4sp with "1080p": the test above sets "1920x1080", then this one
				// replaces it with "1280x720".
				if (Codec_Selection == "mpeg4sp" & Image_Selection == "1080p")
					Input_Resolution_Value = "1280x720";
				if (Advanced_Selection == "off" & Codec_Selection == "mpeg4sp")
				{
					Input_Extra_Arguments_Value = "";
					Input_Buffer_Size_Value = "2500";
					Input_Max_Bitrate_Value = "2500";
					Input_Keyframe_Interval_Value = "250";
				}
				if (Advanced_Selection == "on" & Codec_Selection == "mpeg4sp")
				{
					Input_Extra_Arguments_Value = "-flags +aic+mv4+trell -mbd 2 -cmp 2 -subcmp 2";
					Input_Buffer_Size_Value = "2500";
					Input_Max_Bitrate_Value = "2500";
					Input_Keyframe_Interval_Value = "250";
				}
				if (Advanced_Selection == "off" & Codec_Selection == "h264" & Image_Selection == "vga")
				{
					Input_Extra_Arguments_Value = "";
					Input_Buffer_Size_Value = "10000";
					Input_Max_Bitrate_Value = "10000";
					Input_Keyframe_Interval_Value = "300";
				}
				if (Advanced_Selection == "on" & Codec_Selection == "h264" & Image_Selection == "vga")
				{
					Input_Extra_Arguments_Value = "-flags +loop -cmp +chroma -partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2 -refs 1 -me_range 16 -keyint_min 25 -sc_threshold 40 -i_qfactor 0.71 -rc_eq \"blurCplx^(1-qComp)\" -qcomp 0.6 -qmin 10 -qmax 51 -qdiff 4";
					Input_Buffer_Size_Value = "10000";
					Input_Max_Bitrate_Value = "10000";
					Input_Keyframe_Interval_Value = "300";
				}
				if (Advanced_Selection == "off" & Codec_Selection == "h264" & Image_Selection == "1080p")
				{
					Input_Extra_Arguments_Value = "";
					Input_Buffer_Size_Value = "14000";
					Input_Max_Bitrate_Value = "14000";
					Input_Keyframe_Interval_Value = "300";
				}
				if (Advanced_Selection == "on" & Codec_Selection == "h264" & Image_Selection == "1080p")
				{
					Input_Extra_Arguments_Value = "-flags +loop -cmp +chroma -partitions +parti4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2 -refs 1 -me_range 16 -keyint_min 25 -sc_threshold 40 -i_qfactor 0.71 -rc_eq \"blurCplx^(1-qComp)\" -qcomp 0.6 -qmin 10 -qmax 51 -qdiff 4";
					Input_Buffer_Size_Value = "14000";
					Input_Max_Bitrate_Value = "14000";
					Input_Keyframe_Interval_Value = "300";
				}
				if (Quality_Selection == "basic" & Codec_Selection == "mpeg4sp")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "medium" & Codec_Selection == "mpeg4sp")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "high" & Codec_Selection == "mpeg4sp")
					Input_Video_Bitrate_Value = "1536";
				if (Quality_Selection == "best" & Codec_Selection == "mpeg4sp")
					Input_Video_Bitrate_Value = "2048";
				if (Quality_Selection == "basic" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "512";
				if (Quality_Selection == "medium" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "768";
				if (Quality_Selection == "high" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "best" & Codec_Selection == "h264" & Image_Selection == "vga")
					Input_Video_Bitrate_Value = "1408";
				if (Quality_Selection == "basic" & Codec_Selection == "h264" & Image_Selection == "1080p")
					Input_Video_Bitrate_Value = "2048";
				if (Quality_Selection == "medium" & Codec_Selection == "h264" & Image_Selection == "1080p")
					Input_Video_Bitrate_Value = "3072";
				if (Quality_Selection == "high" & Codec_Selection == "h264" & Image_Selection == "1080p")
					Input_Video_Bitrate_Value = "4096";
				if (Quality_Selection == "best" & Codec_Selection == "h264" & Image_Selection == "1080p")
					Input_Video_Bitrate_Value = "5120";
				if (Audio_Selection == "basic")
					Input_Audio_Bitrate_Value = "64";
				if (Audio_Selection == "medium")
					Input_Audio_Bitrate_Value = "96";
				if (Audio_Selection == "high")
					Input_Audio_Bitrate_Value = "128";
				if (Audio_Selection == "best")
					Input_Audio_Bitrate_Value = "160";
			}
			// The last branch changes only the two bitrates, from Quality_Selection and
			// Audio_Selection alone. Codec, image and Advanced_Selection are ignored, so codec,
			// profile, level, resolution and the encoder fields all keep their stored values.
			// Video runs "1024" to "3072", and audio runs "128" to "224".
			if (Device == "Wii")
			{
				if (Quality_Selection == "basic")
					Input_Video_Bitrate_Value = "1024";
				if (Quality_Selection == "medium")
					Input_Video_Bitrate_Value = "1536";
				if (Quality_Selection == "high")
					Input_Video_Bitrate_Value = "2048";
				if (Quality_Selection == "best")
					Input_Video_Bitrate_Value = "3072";
				if (Audio_Selection == "basic")
					Input_Audio_Bitrate_Value = "128";
				if (Audio_Selection == "medium")
					Input_Audio_Bitrate_Value = "160";
				if (Audio_Selection == "high")
					Input_Audio_Bitrate_Value = "192";
				if (Audio_Selection == "best")
					Input_Audio_Bitrate_Value = "224";
			}
			// The call receives 48 arguments: the device, the preset name twice, then the 45
			// settings in the order they were read. For a device that matches no branch, it still
			// runs and writes back the values just read.
			conversionQueue.UpdateConversion(Device, Preset_Name, Preset_Name, Input_Encoder_Value, Input_Setting_02_Value, Input_Setting_03_Value, Input_Codec_Value, Input_Profile_Value, Input_Level_Value, Input_Setting_07_Value, Input_Video_Bitrate_Value, Input_Setting_09_Value, Input_Setting_10_Value, Input_Width_Value, Input_Height_Value, Input_Setting_13_Value, Input_Framerate_Value, Input_Setting_15_Value, Input_Resolution_Value, Input_Setting_17_Value, Input_Setting_18_Value, Input_Setting_19_Value, Input_Setting_20_Value, Input_Setting_21_Value, Input_Setting_22_Value, Input_Setting_23_Value, Input_Setting_24_Value, Input_Setting_25_Value, Input_Setting_26_Value, Input_Setting_27_Value, Input_Extra_Arguments_Value, Input_Setting_29_Value, Input_Setting_30_Value, Input_Setting_31_Value, Input_Setting_32_Value, Input_Buffer_Size_Value, Input_Setting_34_Value, Input_Max_Bitrate_Value, Input_Keyframe_Interval_Value, Input_Setting_37_Value, Input_CABAC_Value, Input_Setting_39_Value, Input_Setting_40_Value, Input_Audio_Bitrate_Value, Input_Setting_42_Value, Input_Audio_Samplerate_Value, Input_Setting_44_Value, Input_Setting_45_Value);
		}
	}
}
