using System.Collections.Generic;

namespace GoogleMobileAds.Api.Mediation
{
    /// <summary>
    /// A generic MediationExtras containing a dictionary of key->value pairs that can be
    /// consumed by an adapter. Use this to pass extra information to adapters.
    /// </summary>
    public abstract class MediationExtras
    {
        /// <summary>
        /// Initializes a new instance of the <c>MediationExtras</c> class.
        /// </summary>
        public MediationExtras()
        {
            // Extras starts empty and is never null after construction. The protected setter means
            // only subclasses can replace it. Outside code can only add or change entries.
            Extras = new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets and sets the extra key/value pairs for that are to be consumed by the adapter.
        /// </summary>
        /// <value>The extras.</value>
        public Dictionary<string, string> Extras { get; protected set; }

        // Returns the name of the Android MediationExtra builder for this type of mediation extra.
        public abstract string AndroidMediationExtraBuilderClassName {get;}

        // Returns the name of the iOS MediationExtra builder for this type of mediation extra.
        public abstract string IOSMediationExtraBuilderClassName {get;}
    }
}
