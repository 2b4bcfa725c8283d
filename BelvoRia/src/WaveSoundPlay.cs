using System;
using System.Threading;
using System.Runtime.InteropServices;
namespace BelvoRia
{
  /// <summary>
  /// 报警声音循环播放
  /// </summary>
  class WaveSoundPlay
  {
    ///<summary>循环播放线程</summary>
    private static Thread WaveSoundThread=null;
    private static int SND_LOOP = 0x0008 ; 
    private static int SND_FILENAME = 0x00020000 ; 
    /// <summary>
    /// Shared stop flag; StopPlay clears it and the loop ends after its current sleep.
    /// </summary>
    private static bool ThreadAlive=true;
    private static string sWaveFileName;

    [DllImport("winmm.dll", EntryPoint = "PlaySound", SetLastError = true)]
    private static extern bool PlaySound(string pszSound, IntPtr hMod, int sf);


    /// <summary>
    /// 播放指定声音文件
    /// </summary>
    /// <param name="sWavFileName"></param>
    public static void PlayWaveSound(string sWavFileName)
    {
      sWaveFileName=sWavFileName;
      // Only one player thread runs; a later call just swaps the file name, which the loop picks
      // up on its next pass. The flag is set again here, so a thread still sleeping after
      // StopPlay goes on playing.
      ThreadAlive=true;
      if (WaveSoundThread==null || !WaveSoundThread.IsAlive) 
      {
        WaveSoundThread=new Thread(new ThreadStart(Play));
        WaveSoundThread.Name = "WaveSoundThread" ;
        WaveSoundThread.IsBackground = true ;
        WaveSoundThread.Priority = ThreadPriority.Lowest ;
        WaveSoundThread.Start();
      }
    }
    private static void Play()
    {
      try
      {
        do
        {
          // With SND_LOOP the sound repeats until replaced; calling again every 5 s applies a
          // changed file name.
          PlaySound(sWaveFileName,IntPtr.Zero,SND_FILENAME|SND_LOOP);
          Thread.Sleep(5000);
        }while(ThreadAlive);
        WaveSoundThread=null;
      }
      catch
      {
        // This may be set by system functions (using [DllImport...SetLastError])
        int iResult = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
      }
    }


    /// <summary>
    /// 关闭声音播放
    /// </summary>
    public static void StopPlay()
    {
      // Ends the thread's loop, and a null sound stops the looping one already started.
      ThreadAlive = false;
      PlaySound(null, IntPtr.Zero, 0);
    }

  }
}
