/*
 * Two screen states as distinct bits: alarm is 1, normal is 2.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using BelvoRia;

namespace BelvoRia.Controls
{
    public enum CScreenState{Alarm = 0x01,Normal = 0x02}
}
