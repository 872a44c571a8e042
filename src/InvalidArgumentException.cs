/*
 * Thrown when a calculator function gets an argument it cannot use.
 */
using System;
using System.Windows.Forms;

namespace YaRPNCalc
{
    public class InvalidArgumentException : Exception
    {
        public InvalidArgumentException() 
        {
        }        
    }
}
