/*
 * Attributes that swap the resource key they are given for text looked up through GUIPublic.rm
 * when the attribute is built, so property grids show localized names and descriptions.
 * LocDescriptionAttribute returns the looked-up text instead of the key handed to its base,
 * QmLocDescriptionAttribute appends the current GUIPublic.max_storepoints to its text, and
 * LocPropertyAttribute keeps a display name that falls back to the key itself.
 */
using System;
using System.ComponentModel;
using System.Resources;


namespace BelvoRia
{
	public class LocDescriptionAttribute : DescriptionAttribute
	{
		private string myDescription;

		public LocDescriptionAttribute(string descriptionKey)
			: base(descriptionKey)
		{
			myDescription = GUIPublic.rm.GetString(descriptionKey);
		}


        /// <summary>
        /// Also stores this instance in the static GUIPublic.DescriptAttributeTmp, where
        /// SetDescriptionString can be called on it; building a second attribute this way replaces
        /// the one stored before.
        /// </summary>
        public LocDescriptionAttribute(string descriptionKey, int nValue): base(descriptionKey)
        {
            myDescription = GUIPublic.rm.GetString(descriptionKey);
            GUIPublic.DescriptAttributeTmp = this; 
        }

		public override string Description
		{
			get
			{
				return myDescription;
			}
		}

        public void SetDescriptionString(string strDescriptionValue)
        {
            // The LOC_StorePoints_Desc text followed by the given text (the range of points); it
            // also goes into the base DescriptionValue.
            myDescription = GUIPublic.rm.GetString("LOC_StorePoints_Desc") + strDescriptionValue;
            this.DescriptionValue = myDescription;
        }
	}
}






namespace BelvoRia
{
    class QmLocDescriptionAttribute : DescriptionAttribute
    {
        private string myDescription;

        public QmLocDescriptionAttribute(string descriptionKey)
            : base(descriptionKey)
        {
            myDescription = GUIPublic.rm.GetString(descriptionKey);
        }



        public override string Description
        {
            get
            {
                // The store-point count is read on every call, so a change to
                // GUIPublic.max_storepoints shows on the next read, while the key text stays fixed
                // from construction.
                return myDescription + Convert.ToString(GUIPublic.max_storepoints);
            }
        }
    }
}




namespace BelvoRia
{
	/// <summary>
	/// Summary description for LocPropertyAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)] 
	public class LocPropertyAttribute : Attribute
	{
        private string myChineseChar="";
        public LocPropertyAttribute(string sChineseChar)
        {
            try
            {
               myChineseChar = GUIPublic.rm.GetString(sChineseChar);
                // A null or empty lookup, like an exception from the lookup, leaves the key itself
                // as the shown name, so a missing resource such as LOC_RouteName_Prop appears
                // literally.
                if (myChineseChar == null || myChineseChar == "")
                    myChineseChar = sChineseChar;

            }
            catch
            {
                myChineseChar = sChineseChar;
            }
        }

       public string ChineseChar
        {
            get
            {
                return myChineseChar;
            }
 	
        }
       public override string ToString()
       {
           return myChineseChar;
       }

	}
}
