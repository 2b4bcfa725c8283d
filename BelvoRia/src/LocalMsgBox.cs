/*
 * Shows message boxes whose text and caption are given as keys. GetText resolves each key first
 * from the program's resources, then from the built-in English table, and otherwise uses the
 * string itself, so a plain sentence passed in is shown unchanged. The Show overloads resolve text
 * and caption this way; the ShowEx overloads also append untranslated extra text, such as an error
 * message, after the resolved text.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace BelvoRia
{
	/// <summary>
	/// 本地化的消息框：a key is shown as its text from DSRResource, else from the table below;
	/// text that is no key is shown as it is.
	/// </summary>
	public class LocalMsgBox
	{
		/// <summary>
		/// 资源文件中没有的消息
		/// </summary>
		private static Hashtable texts = new Hashtable()
		{
			{ "MSG_CAP_CommSetting", "Communication settings" },
			{ "MSG_CAP_Prompt", "Prompt" },
			{ "MSG_CAP_SerialCommError", "Serial communication error" },
			{ "MSG_TXT_Prompt", "Prompt" },
			{ "MSG_TXT_NULL", "" },
			{ "MSG_TXT_AlarmSettingFail", "Failed to set the alarm limits: " },
			{ "MSG_TXT_CloseSerialFailed", "Failed to close the serial port: " },
			{ "MSG_TXT_CommSettingError", "The communication settings file cannot be read." },
			{ "MSG_TXT_ConfirmDeleteFold", "Delete this folder and all the files in it?" },
			{ "MSG_TXT_ConnectDSR", "Please connect a recorder first." },
			{ "MSG_TXT_ConnectDSRFailed", "Failed to connect the recorder." },
			{ "MSG_TXT_DSRRecording", "The recorder is recording; stop it before reading its settings." },
			{ "MSG_TXT_DateError", "Invalid date: " },
			{ "MSG_TXT_DeleteFailed", "Failed to delete: " },
			{ "MSG_TXT_DeleteRecordFailed", "Failed to clear the records: " },
			{ "MSG_TXT_DisconnectDSR", "The recorder is not connected." },
			{ "MSG_TXT_DownLoading", "Downloading records..." },
			{ "MSG_TXT_DownloadFailed", "Download failed: " },
			{ "MSG_TXT_EnergySaving", "Failed to set the energy-saving mode: " },
			{ "MSG_TXT_ExportFileFailed", "Failed to export the file: " },
			{ "MSG_TXT_MergeFailed", "A file could not be read or appended, so no file of this folder was merged or moved: " },
			{ "MSG_TXT_NeedSaveRealtimeData", "Save the real-time data to a file?" },
			{ "MSG_TXT_NoRecordDownload", "The recorder holds no records to download." },
			{ "MSG_TXT_ParaSavedFailed", "Failed to save the parameters: " },
			{ "MSG_TXT_ParaSavedSuccess", "The parameters have been saved." },
			{ "MSG_TXT_RecordIntervalNotSet", "The record interval is not set." },
			{ "MSG_TXT_RecordTimeNotSet", "The record time is not set." },
			{ "MSG_TXT_RecordingDSR", "The recorder is recording; its settings cannot be changed now." },
			{ "MSG_TXT_ResetWillClearAllData", "The recorder holds records. Changing the settings clears them all. Continue?" },
			{ "MSG_TXT_RestartEmptied", "Starting a new record clears the records stored in the recorder. Continue?" },
			{ "MSG_TXT_ReturnDesignatedState", "Failed to return the recorder to standby: " },
			{ "MSG_TXT_SelectedFileNotExist", "The selected file does not exist." },
			{ "MSG_TXT_SerialNotConnect", "The communication port is not connected." },
			{ "MSG_TXT_SetParameter", "Write these settings to the recorder?" },
			{ "MSG_TXT_SetSleepModeFailed", "Failed to put the recorder to sleep: " },
			{ "MSG_TXT_SetYScaleFailed", "Failed to set the Y scale: " },
			{ "MSG_TXT_StartFailed", "Failed to start recording: " },
			{ "MSG_TXT_StopAllWork", "All work stops and the recorder sleeps until it is switched on again. Continue?" },
			{ "MSG_TXT_ToolbarIconNotExist", "The toolbar icon folder was missing and has been created; the toolbar shows no icons." },
			{ "MSG_TXT_WhetherDeleteRecord", "Clear all the records stored in the recorder?" },
			{ "MSG_TXT_WhetherLogon", "The language takes effect when the program starts again. Restart now?" },
			{ "PMT_GUAGE_WORKSTATUS", "work state" },
		};

		/// <summary>
		/// 取得键对应的文本
		/// </summary>
		public static string GetText(string key)
		{
			// A null key gives empty text, so a message box never receives null.
			if (key == null)
				return "";
			string s = null;
			// Any exception from the resource lookup is ignored, and the table is tried instead.
			try
			{
				s = GUIPublic.rm.GetString(key);
			}
			catch
			{
			}
			// The table only supplies keys that the resources lack; a resource entry always takes
			// precedence.
			if (s == null)
				s = (string)texts[key];
			// A key found in neither source comes back as itself, so a missing entry shows its key
			// instead of failing.
			return s == null ? key : s;
		}

		public static DialogResult Show(string key)
		{
			// The caption is the resolved MSG_CAP_Prompt text.
			return MessageBox.Show(GetText(key), GetText("MSG_CAP_Prompt"));
		}

		public static DialogResult Show(string key, string capKey, MessageBoxButtons buttons)
		{
			// Both the message and the caption key are resolved, so a caption can also be given as
			// plain text.
			return MessageBox.Show(GetText(key), GetText(capKey), buttons);
		}

		public static DialogResult Show(string key, string capKey, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(GetText(key), GetText(capKey), buttons, icon);
		}

		public static DialogResult Show(string key, string capKey, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			return MessageBox.Show(GetText(key), GetText(capKey), buttons, icon, defaultButton);
		}

		public static DialogResult ShowEx(string text)
		{
			// This overload resolves its text exactly as Show(key) does.
			return MessageBox.Show(GetText(text), GetText("MSG_CAP_Prompt"));
		}

		public static DialogResult ShowEx(string key, string extra)
		{
			// extra is appended unchanged; for example, MSG_TXT_DownloadFailed plus an error
			// message reads "Download failed: " followed by that message when the resources lack
			// the key.
			return MessageBox.Show(GetText(key) + extra, GetText("MSG_CAP_Prompt"));
		}

		public static DialogResult ShowEx(string key, string extra, string capKey, MessageBoxButtons buttons)
		{
			// The caption comes from capKey, resolved like the text, and extra again stays
			// untranslated.
			return MessageBox.Show(GetText(key) + extra, GetText(capKey), buttons);
		}

		public static DialogResult ShowEx(string key, string extra, string capKey, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(GetText(key) + extra, GetText(capKey), buttons, icon);
		}
	}
}
