/*
 * Describes an available release through names, versions, notes and a link, with CompareTo taking
 * another version string.
 */
namespace EvteTo.Elbelix.Client.Contracts {
   public interface INewVersionInfo {
      string ProductName { get; }
      string MarketVersion { get; }
      string BuildVersion { get; }
      string BuildNumber { get; }
      string WhatIsNew { get; }
      string LearnMoreLink { get; }
      int CompareTo(string another);
   }
}
