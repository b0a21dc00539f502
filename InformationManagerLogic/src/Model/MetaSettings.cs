/*
 * Holds meta data values (NodeSettings and ProjectData each hold an instance): author, title,
 * description, keywords, robots flags, date and time values, telephone flags, expiry settings,
 * cache control, a help id and a CHM directory flag. Every setter except Dirty's first sets Dirty
 * to true when the new value differs, then stores it through Set, which raises PropertyChanged.
 * Dirty is never cleared here; NodeSettings.Save clears it after writing the file, and
 * NodeSettings.Load fills the properties through these same setters.
 */
using GalaSoft.MvvmLight;
using System;

namespace InformationManagerLogic.Model
{
    public class MetaSettings : ObservableObject
    {
        /// <summary>
        /// The string fields start as null rather than "", except _helpId. Because null differs
        /// from any string, the first assignment through a setter marks the object dirty, including
        /// an empty string from NodeSettings.Load, so loading a file into a fresh instance leaves
        /// Dirty true even when nothing was edited.
        /// </summary>
        private string _author;
        private string _title;
        private string _description;
        private string _keywords;
        private bool _robotsNoIndex;
        private bool _robotsNoFollow;
        private bool _isDate;
        private bool _isTime;
        private DateTime _date;
        private DateTime _time;
        private bool _isTelephone;
        private bool _recognizeTelephone;
        private bool _isDateExpires;
        private bool _isTimeExpires;
        private DateTime _dateExpires;
        private DateTime _timeExpires;
        private int _secondsExpires;
        private Consts.CacheControls _cacheControl;
        private bool _isPragmaCacheControl;
        /// <summary>
        /// Only ever set to true by the other setters; it is cleared only from outside, as
        /// NodeSettings.Save does after writing.
        /// </summary>
        private bool _dirty;
        private string _helpId = "";

        public MetaSettings()
        {
            // Written to the field directly, not through SecondsExpires, so a new instance does
            // not start dirty; -1 is also the default NodeSettings.Load passes for this value.
            _secondsExpires = -1;
        }


        /********************************************************************************
        AUTOR  
        ********************************************************************************/
        public string Author
        {
            get
            {
                return _author;
            }
            set
            {
                // Dirty is raised before Set stores the value, so a listener on Dirty still sees
                // the old Author. Setting a value back does not clear it: "A" to "B" to "A" leaves
                // Dirty true.
                if (_author!=value)
                {
                    Dirty = true;
                }
                Set(() => this.Author, ref _author, value);
            }
        }

        /********************************************************************************
        TITEL 
        ********************************************************************************/
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                // String comparison here is by value, so assigning an equal but separate string
                // does not mark the object dirty.
                if (_title != value)
                {
                    Dirty = true;
                }
                Set(() => this.Title, ref _title, value);
            }
        }

        /********************************************************************************
        BESCHREIBUNG 
        ********************************************************************************/
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                if (_description!=value)
                {
                    Dirty = true;
                }
                Set(() => this.Description, ref _description, value);
            }
        }


        /********************************************************************************
        KEYWORDS 
        ********************************************************************************/
        public string Keywords
        {
            get
            {
                return _keywords;
            }
            set
            {
                if (_keywords!=value)
                {
                    Dirty = true;
                }
                Set(() => this.Keywords, ref _keywords, value);
            }
        }


        /********************************************************************************
        ROBOTSNOINDEX 
        ********************************************************************************/
        public bool RobotsNoIndex
        {
            get
            {
                return _robotsNoIndex;
            }
            set
            {
                // Like every flag setter here, a second assignment of the same bool is a no-op:
                // neither Dirty nor PropertyChanged changes.
                if (_robotsNoIndex!=value)
                {
                    Dirty = true;
                }
                Set(() => this.RobotsNoIndex, ref _robotsNoIndex, value);
            }
        }

        /********************************************************************************
        ROBOTSNOFOLLOW 
        ********************************************************************************/
        public bool RobotsNoFollow
        {
            get
            {
                return _robotsNoFollow;
            }
            set
            {
                if (_robotsNoFollow!=value)
                {
                    Dirty = true;
                }
                Set(() => this.RobotsNoFollow, ref _robotsNoFollow, value);
            }
        }

        /********************************************************************************
        ISDATE 
        ********************************************************************************/
        public bool IsDate
        {
            get
            {
                return _isDate;
            }
            set
            {
                if (_isDate!=value)
                {
                    Dirty = true;
                }
                Set(() => this.IsDate, ref _isDate, value);
            }
        }


        /********************************************************************************
        ISTIME 
        ********************************************************************************/
        public bool IsTime
        {
            get
            {
                return _isTime;
            }
            set
            {
                if (_isTime!=value)
                {
                    Dirty = true;
                }
                Set(() => this.IsTime, ref _isTime, value);
            }
        }

        /********************************************************************************
        DATE 
        ********************************************************************************/
        public DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                // DateTime equality compares ticks only, so a value that differs just in Kind
                // counts as unchanged; it neither marks Dirty nor is stored.
                if (_date!=value)
                {
                    Dirty = true;
                }
                Set(() => this.Date, ref _date, value);
            }
        }

        /********************************************************************************
        TIME 
        ********************************************************************************/
        public DateTime Time
        {
            get
            {
                return _time;
            }
            set
            {
                // Date and Time are separate DateTime values. NodeSettings writes each with
                // ToString() and reads it back with TryParse, where a failed parse yields
                // DateTime.MinValue, the same as the field's initial value, so it does not mark
                // the object dirty.
                if (_time!=value)
                {
                    Dirty = true;
                }
                Set(() => this.Time, ref _time, value);
            }
        }

        public bool IsTelephone
        {
            get
            {
                return _isTelephone;
            }

            set
            {
                if (_isTelephone!=value)
                {
                    Dirty = true;
                }
                Set(() => this.IsTelephone, ref _isTelephone, value);
            }
        }

        public bool RecognizeTelephone
        {
            get
            {
                return _recognizeTelephone;
            }

            set
            {
                if (_recognizeTelephone!=value)
                {
                    Dirty = true;
                }
                Set(() => this.RecognizeTelephone, ref _recognizeTelephone, value);
            }
        }

        /// <summary>
        /// The expiry flags and values are independent properties; nothing here keeps IsDateExpires
        /// and DateExpires consistent with each other.
        /// </summary>
        public bool IsDateExpires
        {
            get
            {
                return _isDateExpires;
            }

            set
            {
                if (_isDateExpires!=value)
                {
                    Dirty = true;
                }
                Set(() => this.IsDateExpires, ref _isDateExpires, value);
            }
        }

        public bool IsTimeExpires
        {
            get
            {
                return _isTimeExpires;
            }

            set
            {
                if (_isTimeExpires!=value)
                {
                    Dirty = true;
                }
                Set(() => this.IsTimeExpires, ref _isTimeExpires, value);
            }
        }

        public DateTime DateExpires
        {
            get
            {
                return _dateExpires;
            }

            set
            {
                if (_dateExpires!=value)
                {
                    Dirty = true;
                }
                Set(() => this.DateExpires, ref _dateExpires, value);
            }
        }

        public DateTime TimeExpires
        {
            get
            {
                return _timeExpires;
            }

            set
            {
                if (_timeExpires!= value)
                {
                    Dirty = true;
                }
                Set(() => this.TimeExpires, ref _timeExpires, value);
            }
        }

        public int SecondsExpires
        {
            get
            {
                return _secondsExpires;
            }

            set
            {
                // Any int is accepted; -1 is the value a new instance starts with, and no value is
                // treated specially in this class.
                if (_secondsExpires!=value)
                {
                    Dirty = true;
                }
                Set(() => this.SecondsExpires, ref _secondsExpires, value);
            }
        }

        public Consts.CacheControls CacheControl
        {
            get
            {
                return _cacheControl;
            }

            set
            {
                // Enum values compare by their underlying number, so a value cast from an int with
                // no matching member is still stored, and it marks Dirty when it differs.
                if (_cacheControl != value)
                {
                    Dirty = true;
                }
                Set(() => this.CacheControl, ref _cacheControl, value);
            }
        }

        public bool IsPragmaCacheControl
        {
            get
            {
                return _isPragmaCacheControl;
            }

            set
            {
                if (_isPragmaCacheControl!=value)
                {
                    Dirty = true;
                }
                Set(() => this.IsPragmaCacheControl, ref _isPragmaCacheControl, value);
            }
        }

        public bool Dirty
        {
            get
            {
                return _dirty;
            }

            set
            {
                // Plain Set with no self-marking; assigning false here is how NodeSettings.Save
                // resets the flag after writing.
                Set(() => this.Dirty, ref _dirty, value);
            }
        }

        public string HelpId
        {
            get
            {
                return _helpId;
            }

            set
            {
                // HelpId starts as "" rather than null, so NodeSettings.Load assigning its ""
                // default to a fresh instance leaves Dirty unchanged for this property.
                if (_helpId!=value)
                {
                    this.Dirty = true;

                }
                Set(() => this.HelpId, ref _helpId, value);
            }
        }

        /// <summary>
        /// The backing field is declared below the property; the setter follows the same
        /// mark-dirty-then-Set pattern as the others.
        /// </summary>
        public bool ChmDirectory { get => _chmDirectory; set 
            {
                if (_chmDirectory!=value)
                {
                    Dirty = true;
                }
                Set(() => this.ChmDirectory, ref _chmDirectory, value); 
            } }

        /// <summary>
        /// Defaults to false, which is also the default NodeSettings.Load passes for this element.
        /// </summary>
        private bool _chmDirectory = false;
    }
}
