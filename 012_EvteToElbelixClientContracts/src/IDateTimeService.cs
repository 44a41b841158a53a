/*
 * Supplies the current time through an interface so that another source can be substituted.
 */
using System;

namespace EvteTo.Elbelix.Client.Contracts {
   public interface IDateTimeService {
      DateTime Now { get; }
   }
}
