/*
 * Event payload naming an achievement id and the day it was completed.
 */
using UnityEngine;
using MelriRo.Common.Event;
using MelriRo.Logic.Attribute;

namespace MelriRo.Logic.Mervel
{
    public class EventArgs_MervelInfo : IEventArgs
    {
        public string id;
        public int finishDate;
    }
}
