/*
 * Translates a host and port through per-installation NAT lists held in one static list. Add
 * replaces any list already stored for the same installation, and Map asks each stored list in
 * insertion order, returning the first translation found or else a copy of the input address.
 */
using System;
using System.Collections.Generic;

using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies.RPC
{
   public static class NatMapping
   {
      private static List<NatMappingForOneInstallation> _mappings = new List< NatMappingForOneInstallation >();

      public static void Add( NatList list )
      {
         // Removing first keeps at most one mapping per installation, so adding a list again
         // replaces the older one.
         Remove( list.InstallationID );

         NatMappingForOneInstallation map = new NatMappingForOneInstallation();
         map.Init( list );

         _mappings.Add( map );
      }

      public static void Remove( Guid installationID )
      {
         _mappings.RemoveAll( delegate(NatMappingForOneInstallation mapping){ return installationID.Equals( mapping.InstallationID ); } );
      }

      public static ServerAddress Map( string host, int port )
      {
         ServerAddress address = new ServerAddress( host, port );
         ServerAddress ret     = new ServerAddress( host, port );
         // A null or empty host skips every lookup, and the unchanged copy made above is returned.
         if( !String.IsNullOrEmpty( host ) )
         {
            foreach( NatMappingForOneInstallation mapping in _mappings )
            {
               if( mapping.TryMap( address, out ret ) )
                  break;
            }
         }
         return ret;
      }

      internal class NatMappingForOneInstallation
      {
          internal Guid InstallationID
          {
              get;
              private set;
          }

          internal void Init(NatList list)
          {
              this.InstallationID = list.InstallationID;
              _dict.Clear();
              // If one list has the same original address twice, the later entry's translated
              // address wins.
              list.Entries.ForEach(delegate(NatListEntry entry) { _dict[entry.OriginalAddress] = entry.TranslatedAddress; });
          }

          private IDictionary< ServerAddress, ServerAddress > _dict = new Dictionary< ServerAddress, ServerAddress >();

          internal bool TryMap( ServerAddress originalAddress, out ServerAddress mappedAddress )
          {
            // ServerAddress is the dictionary key, so matching follows its Equals and GetHashCode.
            // On a miss, a new copy of the original is returned with false.
            if( _dict.TryGetValue( originalAddress, out mappedAddress ) )
               return true;

            mappedAddress = new ServerAddress( originalAddress.Host, originalAddress.Port );
            return false;
         }
      }
   }
}
