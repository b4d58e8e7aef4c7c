/*
 * Defines a prompt as a message with an optional title, which a plain string converts to
 * implicitly, and an attribute for methods only that tags a method with a SpecialMethods value.
 */
using System;



namespace Landero
{
    public class PromptInfo
    {
        public string Message;
        public string Title;
        public PromptInfo(string message, string title)
        {
            this.Message = message;
            this.Title = title;
        }
        /// <summary>
        /// Title stays null here, and the implicit string conversion goes through this constructor.
        /// </summary>
        public PromptInfo(string message)
        {
            this.Message = message;
        }
        public static implicit operator PromptInfo(string message)
        {
            return new PromptInfo(message);
        }
    }


    [AttributeUsage(AttributeTargets.Method)]
    public sealed class 特殊手順Attribute : Attribute
    {
        public readonly SpecialMethods Type;
        public 特殊手順Attribute(SpecialMethods type)
        {
            this.Type = type;
        }
    }
    
}
