/*
 * Finds every concrete public Entity subclass by reflection, creates each one with its
 * parameterless constructor and sends it through an XmlSerializer into memory and back. The first
 * type that cannot be constructed, serialized or read back fails the whole test, and the types
 * after it are not checked.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Reflection;

using NUnit.Framework;

using System.Xml.Serialization;


namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Checks that every public, non-abstract Entity subclass in the Entity assembly can be written
    /// to XML and read back as the same type.
    /// </summary>
    [TestFixture()]
    public class EntityTests
    {
        [Test()]
        public void SerializationTest()
        {
            Assembly myAssembly = typeof( Entity ).Assembly;

            IEnumerable<Type> allTypes = myAssembly.GetTypes( );

            List<Type> types = new List<Type>( allTypes );

            // Only types from the Entity assembly are scanned, so entities defined elsewhere are not
            // covered by this test.
            List<Type> entityTypes = types.FindAll( t => typeof( Entity ).IsAssignableFrom( t ) );
            // Abstract types cannot be instantiated, and XmlSerializer cannot handle non-public
            // types, so both are dropped here.
            entityTypes = entityTypes.FindAll( t => !t.IsAbstract );
            entityTypes = entityTypes.FindAll( t => t.IsPublic );

            Assert.IsNotEmpty( entityTypes, "No Entity Subclasses found" );
            
            XmlSerializer serializer;

            foreach ( Type entityType in entityTypes )
            {
                // XmlSerializer also needs a public parameterless constructor, so a missing one is
                // reported here rather than as a serializer error.
                ConstructorInfo entityConstructor = entityType.GetConstructor( new Type[ 0 ] );

                Assert.IsNotNull( entityConstructor, "Could not get standard constructor of " + entityType.Name );

                Entity entity = entityConstructor.Invoke( new Type[ 0 ] ) as Entity;

                Assert.IsNotNull( entity, "Could not create instance of " + entityType.Name );
                
                serializer = new XmlSerializer( entityType );

                MemoryStream stream = new MemoryStream( );

                try
                {
                    serializer.Serialize( stream, entity );
                }
                catch ( Exception ex )
                {
                    Assert.Fail( "Exception serializing instance of " + entityType.Name + ": " + ex.Message );
                }

                // Rewinds the stream; otherwise Deserialize would start reading at the end of the
                // XML just written.
                stream.Seek( 0, SeekOrigin.Begin );

                Entity deserialized = null;

                try
                {
                    deserialized = serializer.Deserialize( stream ) as Entity;
                }
                catch ( Exception ex )
                {
                    Assert.Fail( "Exception deserializing instance of " + entityType.Name + ": " + ex.Message );
                }

                Assert.IsNotNull( deserialized, "Could not deserialize instance of " + entityType.Name );

                // Only the runtime type is compared; the property values of the
                // default-constructed instance are not checked.
                Assert.AreEqual( entity.GetType( ), deserialized.GetType( ) );
            }
        }
    }
}
