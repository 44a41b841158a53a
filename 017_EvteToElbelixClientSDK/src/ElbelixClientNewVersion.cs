/*
 * Describes an available product release: product name, market version, build version, build
 * number, release-notes text and a link. The constructor fills all six values at once, and each
 * one stays changeable afterwards through a virtual get/set property.
 */
namespace EvteTo.Elbelix.Client.SDK
{
    public class ElbelixClientNewVersion
    {
        private string mProductName;
        private string mMarketVersion;
        private string mBuildVersion;
        private string mBuildNumber;
        private string mWhatIsNew;
        private string mLearnMoreLink;

        /// <summary>
        /// Stores each argument as given, with no checks, so a null or empty string passes straight
        /// through to the matching property.
        /// </summary>
        public ElbelixClientNewVersion(string productName,
                                       string marketVersion,
                                       string buildVersion,
                                       string buildNumber,
                                       string whatIsNew,
                                       string learnMoreLink)
        {
            mProductName = productName;
            mMarketVersion = marketVersion;
            mBuildVersion = buildVersion;
            mBuildNumber = buildNumber;
            mWhatIsNew = whatIsNew;
            mLearnMoreLink = learnMoreLink;
        }

        /// <summary>
        /// Each property is virtual, so a subclass can replace how a value is read or stored while
        /// the constructor still writes the backing fields directly.
        /// </summary>
        public virtual string ProductName
        {
            get { return mProductName; }
            set { mProductName = value; }
        }

        public virtual string MarketVersion
        {
            get { return mMarketVersion; }
            set { mMarketVersion = value; }
        }

        public virtual string BuildVersion
        {
            get { return mBuildVersion; }
            set { mBuildVersion = value; }
        }

        public virtual string BuildNumber
        {
            get { return mBuildNumber; }
            set { mBuildNumber = value; }
        }

        public virtual string WhatIsNew
        {
            get { return mWhatIsNew; }
            set { mWhatIsNew = value; }
        }

        public virtual string LearnMoreLink
        {
            get { return mLearnMoreLink; }
            set { mLearnMoreLink = value; }
        }
    }
}
