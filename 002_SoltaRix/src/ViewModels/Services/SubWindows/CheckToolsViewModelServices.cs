/*
 * Runs a diagnostics dialog that checks four rows in turn: a connected main device, the software,
 * an installed decoder and a serial number. Each result appears on CheckToolsViewModel as an icon,
 * a tip and a colour. On load, CheckState hides the row icons. Check then starts a background
 * thread that shows the icons, resets the rows to the checking state, and runs CheckBackground for
 * steps 0 to 3, one second apart, each through the dialog's dispatcher. The other handlers close
 * or drag the dialog and open the update dialog.
 */
using SoltaRix.Helpers;
using SoltaRix.Views.SubWindows;
using SoltaRix.ViewModels.SubWindows;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
namespace SoltaRix.ViewModels.Services.SubWindows
{
	public class CheckToolsViewModelServices
	{
		/// <summary>
		/// Holds the thread started by the most recent Check call; each call replaces it.
		/// </summary>
		public static Thread checkThread;

		[DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

		/// <summary>
		/// Icon files are found under the application base directory; PathToIcon returns null for a
		/// missing one, so that row shows no image.
		/// </summary>
		public static string checkingIconPath = AppDomain.CurrentDomain.BaseDirectory + "CheckToolPic\\checkIng.png";
		public static string checkNormalIconPath = AppDomain.CurrentDomain.BaseDirectory + "CheckToolPic\\checkNormal.png";
		public static string checkWarningIconPath = AppDomain.CurrentDomain.BaseDirectory + "CheckToolPic\\checkWarning.png";

		#region DialogWindow loaded
		/// <summary>
		/// Type 0 hides the four row icons and puts every row into the checking state before any
		/// check has run.
		/// </summary>
		public static void CheckToolsDialogWindowLoeded(EventCommandParameter parameter)
		{
			CheckToolsDialog window = parameter.Parameter as CheckToolsDialog;
			CheckState(window, 0);
		}
		#endregion

		#region 检测
		public static void Check(EventCommandParameter parameter)
		{
			CheckToolsDialog window = parameter.Parameter as CheckToolsDialog;
			var viewModel = window.DataContext as CheckToolsViewModel;
			// The checks run off the UI thread so the one-second pauses do not freeze the dialog;
			// every change to the window or view model goes through Dispatcher.Invoke, which
			// blocks until the UI thread has done it.
			checkThread = new Thread(new ThreadStart(() =>
			{
				window.Dispatcher.Invoke(new Action(() =>
				{
					window.CheckButton.IsEnabled = false;
					window.CheckButton.Content = viewModel.CheckToolsDialogChecking;
					CheckState(window, 1);
				}));
				// Steps 0 to 3 map to hardware, software, decoder and serial number in
				// CheckBackground, so a full run takes about four seconds.
				for (int i = 0; i < 4; i++)
				{
					Thread.Sleep(1000);
					CheckBackground(i, window, viewModel);
				}
				// The button is re-enabled only after all four steps, so it cannot start a second
				// run while one is in progress.
				window.Dispatcher.Invoke(new Action(() =>
				{
					window.CheckButton.IsEnabled = true;
					window.CheckButton.Content = viewModel.CheckToolsDialogReCheck;
				}));
			}));
			checkThread.Start();
		}

		/// <summary>
		/// Runs the check chosen by type on the dialog's dispatcher and writes the result to that
		/// row: warning icon, failure tip and red, or normal icon, normal tip and green. A type
		/// outside 0 to 3 only resets the serial text.
		/// </summary>
		public static void CheckBackground(int type, CheckToolsDialog checkToolsDialog, CheckToolsViewModel checkToolsViewModel)
		{
			checkToolsDialog.Dispatcher.Invoke(new Action(() =>
			{
				// The serial text is reset before every step; only step 3 can replace it.
				checkToolsDialog.SNTextBlock.Text = "xxx-xxx-xxx-xxx";
			}));
			switch (type)
			{
				case 0:
					checkToolsDialog.Dispatcher.Invoke(new Action(() =>
					{

						if (!CheckHardWare())
						{
							checkToolsViewModel.HardWareCheckIconBitmapImage = PathToIcon(checkWarningIconPath);
							checkToolsViewModel.HardWareCheckTip = checkToolsViewModel.CheckToolsDialogExceptionInfo;
							checkToolsViewModel.HardWareCheckForeground = Brushes.Red;
						}
						else
						{
							checkToolsViewModel.HardWareCheckIconBitmapImage = PathToIcon(checkNormalIconPath);
							checkToolsViewModel.HardWareCheckTip = checkToolsViewModel.CheckToolsDialogCheckNormal;
							checkToolsViewModel.HardWareCheckForeground = Brushes.Green;
						}
					}));
					break;
				case 1:
					checkToolsDialog.Dispatcher.Invoke(new Action(() =>
					{
						// On failure the software row shows the new-version tip, not the exception
						// tip used by the other rows.
						if (!CheckSoftWare())
						{
							checkToolsViewModel.SoftWareCheckIconBitmapImage = PathToIcon(checkWarningIconPath);
							checkToolsViewModel.SoftWareCheckTip = checkToolsViewModel.CheckToolsDialogNewVersion;
							checkToolsViewModel.SoftWareCheckForeground = Brushes.Red;
						}
						else
						{
							checkToolsViewModel.SoftWareCheckIconBitmapImage = PathToIcon(checkNormalIconPath);
							checkToolsViewModel.SoftWareCheckTip = checkToolsViewModel.CheckToolsDialogCheckNormal;
							checkToolsViewModel.SoftWareCheckForeground = Brushes.Green;
						}
					}));
					break;
				case 2:
					checkToolsDialog.Dispatcher.Invoke(new Action(() =>
					{
						if (!CheckDecoder())
						{
							checkToolsViewModel.DecoderCheckIconBitmapImage = PathToIcon(checkWarningIconPath);
							checkToolsViewModel.DecoderCheckTip = checkToolsViewModel.CheckToolsDialogExceptionInfo;
							checkToolsViewModel.DecoderCheckForeground = Brushes.Red;
						}
						else
						{
							checkToolsViewModel.DecoderCheckIconBitmapImage = PathToIcon(checkNormalIconPath);
							checkToolsViewModel.DecoderCheckTip = checkToolsViewModel.CheckToolsDialogCheckNormal;
							checkToolsViewModel.DecoderCheckForeground = Brushes.Green;
						}
					}));
					break;
                case 3:
                    checkToolsDialog.Dispatcher.Invoke(new Action(() =>
                    {
                        string sn = CheckSN();
                        // An empty serial counts as a failure; the serial row changes only its
                        // icon and tip, not its colour.
                        if (sn.Length <= 0)
                        {
                            checkToolsViewModel.SnCheckIconBitmapImage = PathToIcon(checkWarningIconPath);
                            checkToolsViewModel.SnCheckTip = checkToolsViewModel.CheckToolsDialogExceptionInfo;
						}
						else
						{
                            checkToolsDialog.SNTextBlock.Text = sn;
                            checkToolsViewModel.SnCheckIconBitmapImage = PathToIcon(checkNormalIconPath);
                            checkToolsViewModel.SnCheckTip = checkToolsViewModel.CheckToolsDialogCheckNormal;
                        }    
                    }));
					break;
			}
		}
		#endregion

		#region CheckState
		/// <summary>
		/// Type 0 hides the row icons and type 1 shows them; any other value leaves visibility as
		/// it is. In every case each row then gets the checking icon and tip, and the hardware,
		/// software and decoder rows turn orange. Must run on the UI thread.
		/// </summary>
		public static void CheckState(CheckToolsDialog checkToolsDialog, int type)
		{
			var viewModel = checkToolsDialog.DataContext as CheckToolsViewModel;
			switch (type)
			{
				case 0:
					viewModel.HardWareCheckIconVisibility = Visibility.Hidden;
					viewModel.SoftWareCheckIconVisibility = Visibility.Hidden;
					viewModel.DecoderCheckIconVisibility = Visibility.Hidden;
					viewModel.SnCheckIconVisibility = Visibility.Hidden;
					break;
				case 1:
					viewModel.HardWareCheckIconVisibility = Visibility.Visible;
					viewModel.SoftWareCheckIconVisibility = Visibility.Visible;
					viewModel.DecoderCheckIconVisibility = Visibility.Visible;
					viewModel.SnCheckIconVisibility = Visibility.Visible;
					break;
			}
			viewModel.HardWareCheckIconBitmapImage = PathToIcon(checkingIconPath);
			viewModel.SoftWareCheckIconBitmapImage = PathToIcon(checkingIconPath);
			viewModel.DecoderCheckIconBitmapImage = PathToIcon(checkingIconPath);
			viewModel.SnCheckIconBitmapImage = PathToIcon(checkingIconPath);

			viewModel.HardWareCheckTip = viewModel.CheckToolsDialogChecking;
			viewModel.SoftWareCheckTip = viewModel.CheckToolsDialogChecking;
			viewModel.DecoderCheckTip = viewModel.CheckToolsDialogChecking;
			viewModel.SnCheckTip = viewModel.CheckToolsDialogChecking;

			viewModel.HardWareCheckForeground = Brushes.Orange;
			viewModel.SoftWareCheckForeground = Brushes.Orange;
			viewModel.DecoderCheckForeground = Brushes.Orange;
		}
		#endregion

		/// <summary>
		/// Reads the whole file into memory and decodes from that copy, so the file is not held
		/// open after the call.
		/// </summary>
		public static BitmapImage PathToIcon(string path)
		{
			if (!File.Exists(path))
				return null;

			FileStream fs = FileHelper.ReadFileOpen(path);
			byte[] buffer = new byte[fs.Length];
			fs.Read(buffer, 0, buffer.Length);
			fs.Close();
			fs.Dispose();
			MemoryStream memoryStream = new MemoryStream(buffer);
			var bitMap = new BitmapImage();
			bitMap.BeginInit();
			bitMap.StreamSource = memoryStream;
			// OnLoad makes EndInit decode at once, which is why the memory stream can be disposed
			// next; without it the bitmap would later read from a disposed stream.
			bitMap.CacheOption = BitmapCacheOption.OnLoad;
			bitMap.EndInit();
			memoryStream.Dispose();
			return bitMap;
		}

		#region CheckHardWare
		/// <summary>
		/// Passes only when the main device scene has a current device whose Key is zero or more; a
		/// missing device or a negative Key fails the hardware row.
		/// </summary>
		public static bool CheckHardWare()
		{
			var videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
			//主预览
			if (videoManagerViewModel.MainDeviceScene.CurrentDevice == null || videoManagerViewModel.MainDeviceScene.CurrentDevice.Key < 0)
			{
				return false;
			}
			return true;
		}
		#endregion

		#region CheckSoftWare
		public static bool CheckSoftWare()
		{
			String exePath = System.Windows.Forms.Application.ExecutablePath;
			FileVersionInfo info = FileVersionInfo.GetVersionInfo(exePath);
			string fileVersion = info.FileVersion;
			return true;
		}
		#endregion

		#region CheckDecoder
		/// <summary>
		/// 需要一个解码器
		/// 目前判断是否存在该解码器使用的是图片编码器类型，如果改解码器更换，需要进行修改；
		/// </summary>
		/// <returns></returns>
		public static bool CheckDecoder()
		{
			// The decoder counts as installed when this uninstall entry, in the 32-bit registry
			// view of HKLM, has a DisplayName of string type.
			string keyPath = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\MCMJPG";
			string keyName = "DisplayName";
			// A missing key makes OpenSubKey return null, so GetValue throws, and a missing value
			// makes GetValueKind throw; both land in the catch and return false.
			try
			{
				RegistryKey hkml = Registry.LocalMachine;
				RegistryKey software = hkml.OpenSubKey(keyPath);
				Object o1 = software.GetValue(keyName);
				RegistryValueKind o2 = software.GetValueKind(keyName);
				if (o2 == RegistryValueKind.String)
				{
					return true;
				}
			}
			catch
			{
				return false;
			}
			return false;
		}
		#endregion

		/// <summary>
		/// 检查序列号
		/// </summary>
		/// <returns></returns>
		public static string CheckSN()
		{
            var videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
			string devSN = "";
			return devSN;
		}

		#region CheckToolsWindowExit
		public static void CheckToolsWindowExit(EventCommandParameter parameter)
		{
			CheckToolsDialog Win = parameter.Parameter as CheckToolsDialog;
			Win.Close();
		}
		#endregion

		/// <summary>
		/// Window.DragMove throws when the left button is not pressed; the exception is swallowed,
		/// so such a call has no effect.
		/// </summary>
		public static void CheckToolsWindowDragMove(EventCommandParameter parameter)
		{
			CheckToolsDialog window = parameter.Parameter as CheckToolsDialog;
			try
			{
				window.DragMove();
			}
			catch (Exception e) { }
		}

		#region Header Mouse Move
		/// <summary>
		/// Header上的Grid鼠标移动事件
		/// </summary>
		/// <param name="parameter"></param>
		public static void MouseLeftButtonDown(EventCommandParameter parameter)
		{
			// Finds the Header grid inside DialogWindowTemplate as applied to this window, and
			// drags the window on mouse moves while the left button is held.
			Window view = parameter.Parameter as Window;
			ControlTemplate template = (ControlTemplate)System.Windows.Application.Current.Resources["DialogWindowTemplate"];
			System.Windows.Controls.Grid headerGrid = (Grid)template.FindName("Header", view);
			headerGrid.MouseMove += delegate(object sender, System.Windows.Input.MouseEventArgs e)
			{
				if (e.MouseDevice.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
					view.DragMove();
			};
		}
		#endregion

		#region 从ini配置文件中读取值
		/// <summary>
		/// Reads an INI value through the Win32 profile API into a 255-character buffer; a missing
		/// section, key or file gives the empty default, and longer values come back cut short.
		/// </summary>
		private static string IniReadvalue(string Section, string Key, string path)
		{
			StringBuilder temp = new StringBuilder(255);
			int i = GetPrivateProfileString(Section, Key, "", temp, 255, path);
			return temp.ToString();
		}
		#endregion

		#region 比较版本
		public static void CompereVersion()
		{
			string path = (AppDomain.CurrentDomain.BaseDirectory) + "\\update.ini";
			string App = IniReadvalue("Config", "App", path);
			string Version = IniReadvalue("Config", "Version", path);

			System.Threading.Tasks.Task.Factory.StartNew(() =>
			{
			});

		}
		#endregion

		/// <summary>
		/// Hides this window, shows UpdateDialog and runs its update command with the new dialog as
		/// parameter, then closes this window; any exception is logged, not raised.
		/// </summary>
		public static void HyperlinkClick(EventCommandParameter parameter)
		{
			try
			{
				Window window = parameter.Parameter as Window;
				window.Hide();
				UpdateDialog updateDialog = new UpdateDialog();
				UpdateViewModel updateViewModel = updateDialog.DataContext as UpdateViewModel;
				updateDialog.Show();
				updateViewModel.BtnUpdateClickCommand.Execute(new EventCommandParameter() { Parameter = updateDialog });
				window.Close();
			}
			catch (Exception ex)
			{
				LogHelper.LogError(ex);
			}
		}
	}
}
