/*
 * Supplies the current local time, reading DateTime.Now anew on each access.
 */
using EvteTo.Elbelix.Client.Contracts;
using System;

namespace EvteTo.Elbelix.Client.Models.Services
{
    public class SystemDateTimeService : IDateTimeService
    {
        public DateTime Now { get => System.DateTime.Now; }
    }
}
