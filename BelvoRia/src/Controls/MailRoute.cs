/*
 * Throttles alarm mail. IsNeedSendMail decides whether a mail is due from the caller-set IsAlarm,
 * the send count and the last send time. SetMailSendCnt records each send. SetState resets the
 * count once the alarm state has stayed unchanged for NormalInterval scan periods.
 */
using System;

namespace BelvoRia.Controls
{
  public class MailRoute
  {
    //---------------mail
    public bool IsAlarm=false;							//Define whether has alarm
    private int SendMailCnt=0;						//Send mail number
    private DateTime LastSendTime=DateTime.MinValue;	//Last send mail time

    bool LastAlarmState=false;
    private DateTime LastValueTime=DateTime.MinValue;	//last refresh data time
    public bool IsLastNeedSend=false ;					//Define whether need send mail in last checking

    public MailRoute()
    {
    }

    public void SetMailSendCnt(DateTime dt)
    {
      SendMailCnt++;
      LastSendTime=DateTime.Now;
    }

    public void Reset()
    {
      SendMailCnt=0;
      LastValueTime=DateTime.Now;
      LastSendTime=DateTime.MinValue;
    }

    public bool IsNeedSendMail(MailFmtSettings myMailFmt)
    {
      Double elapsedSeconds=TimeSpan.FromTicks(DateTime.Now.Ticks - LastSendTime.Ticks).TotalSeconds;

      if(IsAlarm)
      {
        //first alarm mail
        if(myMailFmt.NeedFirstAlarm && SendMailCnt<myMailFmt.FirstSendCnt)
        {
          return true;
        }
        //follow alarm mail
        if(myMailFmt.NeedNextAlarm)
        {
          // Example: FirstSendCnt 1, NextSendCnt 2, NextSendInterval 5, NetScanInterval 6. Mail 1
          // goes at once. Mails 2 and 3 each need over 30 s since the last send. After that none
          // go until Reset.
          if((SendMailCnt<(myMailFmt.FirstSendCnt+myMailFmt.NextSendCnt))
            && (elapsedSeconds>myMailFmt.NextSendInterval*(double)BaseTerm.dsrterm.settings.NetScanInterval))
          {
            return true;
          }
        }
      }
      return false;
    }

    public void SetState(MailFmtSettings myMailFmt,bool nowAlarmState)
    {
      if(myMailFmt.NeedReset)
      {
        if(!(LastAlarmState==nowAlarmState))
        {
          LastValueTime=DateTime.Now;
          LastAlarmState=nowAlarmState;
        }
        else
        {
          Double elapsedSeconds=TimeSpan.FromTicks(DateTime.Now.Ticks - LastValueTime.Ticks).TotalSeconds;

          // Reset also moves LastValueTime, so a further reset needs another full unchanged
          // period.
          if(elapsedSeconds>=myMailFmt.NormalInterval*(double)BaseTerm.dsrterm.settings.NetScanInterval)
          {
            Reset();
          }
        }
      }

    }
  }
}
