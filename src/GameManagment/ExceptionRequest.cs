/*
 * Data holder for an exception report, with its condition, stack trace, time and version all kept
 * as strings.
 */
using System;

namespace Passage.Assets.Scripts.GameManagment
{
    public class ExceptionRequest
    {
        public ExceptionRequest()
        {
            
        }

        public String Condition { get; set; }
        public String StackTrace { get; set; }
        public String Time { get; set; }
        public String Version { get; set; }
    }
} 
