/*
 * Defines the data records for configuration-file elements. The base record holds a name, element
 * type, category and update, lock and hide flags. One subclass adds a string value, a further
 * subclass adds a list of strings, and a message subclass adds text with display styling. Each
 * subclass constructor disposes its base part if its own body fails, and disposal runs from the
 * most derived level down through base.Dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.ExceptionServices;

using NorreTro;
using SylaZo;

namespace FWUModule
{
    public class CFWUElement : IDisposable
    {
        public string m_hStrElementName;

        public string m_hStrElementDisplayString;
        public string m_hStrCategory;

        public bool m_boUpdateValue;
        public bool m_boLockValue;
        public bool m_boHideValue;

        private NorreTro.ConfigFileElementType m_eElementType;

        /// <summary>
        /// With a null or empty name nothing is assigned, so all fields keep their type defaults
        /// and the name stays null.
        /// </summary>
        public CFWUElement(string f_hStrElementName, NorreTro.ConfigFileElementType f_eElementType, string f_hStrCategory)
        {
            if (!string.IsNullOrEmpty(f_hStrElementName))
            {
                this.m_eElementType = f_eElementType;
                this.m_hStrElementName = f_hStrElementName;
                this.m_hStrElementDisplayString = string.Empty;
                this.m_hStrCategory = f_hStrCategory;
                this.m_boUpdateValue = false;
                this.m_boLockValue = false;
                this.m_boHideValue = false;
            }
        }
        private void releaseResources()
        {
        }

        public ConfigFileElementType getElementType()
        {
        	ConfigFileElementType eElementType = this.m_eElementType;
            return eElementType;
        }

        public string getElementCategory()
        {
            string hStrCategory = this.m_hStrCategory;
            return hStrCategory;
        }

        protected virtual void Dispose(bool f_boDisposing)
        {
            if (f_boDisposing)
            {
                this.releaseResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class CFWUElementWithValue : FWUModule.CFWUElement
    {
        public string m_hStrValue;

        /// <summary>
        /// m_hStrValue is left null when the name is null or empty, in line with the base leaving
        /// its fields unset.
        /// </summary>
        public CFWUElementWithValue(string f_hStrElementName, NorreTro.ConfigFileElementType f_eElementType, string f_hStrCategory)
            : base(f_hStrElementName, f_eElementType, f_hStrCategory)
        {
            bool boConstructed = false;
            try
            {
                if (!string.IsNullOrEmpty(f_hStrElementName))
                {
                    this.m_hStrValue = string.Empty;
                }
                boConstructed = true;
            }
            finally
            {
            	// boConstructed is still false only if the try body threw; the base part is then
            	// disposed before the exception continues outward.
            	if (!boConstructed)
            	{
            		base.Dispose(true);
            	}
            }
        }
        private void releaseResources()
        {
        }

        /// <summary>
        /// The attribute only affects catch blocks in this method, and there are none; the finally
        /// still passes disposal on to the base.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool f_boDisposing)
        {
            if (f_boDisposing)
            {
                // This level is released first, and base.Dispose runs in the finally, so the base
                // part is released even if this level throws.
                try
                {
                    this.releaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    public class CFWUElementWithList : FWUModule.CFWUElementWithValue
    {
        public List<string> m_hlstData;

        public CFWUElementWithList(string f_hStrElementName, NorreTro.ConfigFileElementType f_eElementType, string f_hStrCategory)
            : base(f_hStrElementName, f_eElementType, f_hStrCategory)
        {
            bool boConstructed = false;
            try
            {
                // Unlike the value field, the list is created whatever the name, so it is non-null
                // after any successful construction.
                this.m_hlstData = new List<string>();
                boConstructed = true;
            }
            finally
            {
            	if (!boConstructed)
            	{
            		base.Dispose(true);
            	}
            }
        }
        private void releaseResources()
        {
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool f_boDisposing)
        {
            if (f_boDisposing)
            {
                try
                {
                    this.releaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    public class CFWUMessageDetails : FWUModule.CFWUElement
    {
        public string m_hStrMessageText;
        public System.Drawing.Color m_Color;

        public bool m_boSetAsBold;
        public float m_fSize;
        public bool m_boCenterAlignText;

        public CFWUMessageDetails(string f_hStrElementName, NorreTro.ConfigFileElementType f_eElementType, string f_hStrCategory)
            : base(f_hStrElementName, f_eElementType, f_hStrCategory)
        {
            bool boConstructed = false;
            System.Drawing.Color hColor;
            try
            {
                // These defaults are set whatever the name: size 8.25, not bold, not centered,
                // black and empty text.
                this.m_fSize = 8.25f;
                this.m_boCenterAlignText = false;
                this.m_boSetAsBold = false;
                hColor = System.Drawing.Color.Black;
                this.m_Color = hColor;
                this.m_hStrMessageText = "";
                boConstructed = true;
            }
            finally
            {
            	if (!boConstructed)
            	{
            		base.Dispose(true);
            	}
            }
        }
        private void releaseResources()
        {
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool f_boDisposing)
        {
            if (f_boDisposing)
            {
                try
                {
                    this.releaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }



}
