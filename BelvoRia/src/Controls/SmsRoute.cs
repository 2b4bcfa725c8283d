/*
 * Throttles alarm SMS in the same way as mail. IsNeedSendSms decides from the caller-set IsAlarm,
 * the send count and the last send time. SetSmsSendCnt records each send. SetState resets the
 * count once the screen state has stayed unchanged for NormalInterval scan periods.
 */
using System;

namespace BelvoRia.Controls
{
  public class SMSRoute
  {
    //---------------SMS
    public bool IsAlarm=false;							//Define whether this object has caused alarm
    private int SendSmsCnt=0;						    //Send alarm sms message number
    private DateTime LastSendTime=DateTime.MinValue;	//Last send time
    public CScreenState LastScreenState=CScreenState.Normal;		//Last screen state
    public bool IsLastNeedSend=false ;			        //Define whether need send message in last checking
    private DateTime LastValueTime=DateTime.MinValue;	//last refresh data time

    public SMSRoute()
    {
    }

    public void SetSmsSendCnt(DateTime dt)
    {
      SendSmsCnt++;
      LastSendTime=DateTime.Now;
    }

    public void Reset()
    {
      SendSmsCnt=0;
      // Zeroing the count lets a new alarm get its first messages again. The MinValue send time
      // makes the elapsed time in IsNeedSendSms huge, so the first follow-up is not held back.
      LastValueTime=DateTime.Now;
      LastSendTime=DateTime.MinValue;
    }

    public void SetState(SmsFmtSettings mySmsFmt,CScreenState nowScreenState)
    {
      if(mySmsFmt.NeedReset)
      {
        // A change only restarts the stable-state timer; it never resets the count itself.
        if(!(LastScreenState==nowScreenState))
        {
          LastValueTime=DateTime.Now;
          LastScreenState=nowScreenState;
        }
        else
        {
          Double elapsedSeconds=TimeSpan.FromTicks(DateTime.Now.Ticks - LastValueTime.Ticks).TotalSeconds;

          if(elapsedSeconds>=mySmsFmt.NormalInterval*(double)BaseTerm.dsrterm.settings.NetScanInterval)
          {
            Reset();
          }
        }
      }
    }

    public bool IsNeedSendSms(SmsFmtSettings mySmsFmt)
    {
      Double elapsedSeconds=TimeSpan.FromTicks(DateTime.Now.Ticks - LastSendTime.Ticks).TotalSeconds;

      if(IsAlarm)//alarm
      {
        //first alarm sms
        if(mySmsFmt.NeedFirstAlarm && SendSmsCnt<mySmsFmt.FirstSendCnt)
        {
          return true;
        }
        //follow alarm sms
        if(mySmsFmt.NeedNextAlarm)
        {
          if((SendSmsCnt<(mySmsFmt.FirstSendCnt+mySmsFmt.NextSendCnt))
            && (elapsedSeconds>mySmsFmt.NextSendInterval*(double)BaseTerm.dsrterm.settings.NetScanInterval))
          {
            return true;
          }
        }
      }
      return false;
    }
  }
}
