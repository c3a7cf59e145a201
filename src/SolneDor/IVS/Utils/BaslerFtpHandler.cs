using System;using System.Collections.Generic;using System.Text;using SolneDor.IVS.Utils;using SolneDor.IVS.Globals;
namespace SolneDor.IVS.Utils
{
    class BaslerFtpHandler : DefaultFtpHandler
    {
        
        public BaslerFtpHandler(VideoServerEntity entity)
            : base(entity) { }
     
        /// <summary>
        /// Checks if it can handle device
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool CanHandle(EntityType type)
        {  
            var types = new List<EntityType>(GetEntityTypes());
            return types.Contains(type);
        }

        /// <summary>
        /// HardeDeviceTypes handled by this 
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<EntityType> GetEntityTypes()
        {
            //Basler BAx 431
            yield return (EntityType)Convert.ToInt64("201605");
            //Basler BAx 422
            yield return (EntityType)Convert.ToInt64("201606");
        }

        /// <summary>
        /// Alarm recordings live in this fixed folder on the device; the leading slash joins it to
        /// the host and the trailing slash lets file names be appended.
        /// </summary>
        protected override string FtpPath
        {
            get
            {
                //working directory for Ftp
                return "/data/alarms/";
            }
        }
    }
}
