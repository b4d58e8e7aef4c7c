/*
 * Declares a method-only attribute whose constructor passes a fixed list of verb spellings to its
 * base.
 */
using System;
using brirevo;

namespace Landero.Data
{
    [AttributeUsage(AttributeTargets.Method)]
    class 並べ替える動詞Attribute : 動詞Attribute
    {
        public 並べ替える動詞Attribute() : base(new string[]{"並べ替える","並べ替る", "並び替える", "並び替る", "並替える", "並替る"}){
        }
    }
}
