using System;
using System.Collections;

namespace SolneDor.IVS.Globals
{
    public static class ListConverter
    {
		public static System.Collections.ArrayList FromEnumerable(System.Collections.IEnumerable e)
		{
			ArrayList l = new ArrayList();
			foreach (object obj in e)
				l.Add(obj);
			return l;
		}

        /// <summary>
        /// Projects an entity to its ID, e.g. for List.ConvertAll.
        /// </summary>
        public static Converter<IEntity, long> IEntityToLongByID = delegate(IEntity entity) { return entity.ID; };
    }

	public static class ListConverter<T>
		where T : IEntity
	{
		static Converter<T, IEntity> converterToIEntity = delegate(T t)
		{
			return t as IEntity;
		};

		/// <summary>
		/// Cast throws InvalidCastException when an element isn't a T.
		/// </summary>
		static Converter<IEntity, T> converterFromIEntity = delegate(IEntity entity)
		{
			return (T)entity;
		};

		/// <summary>
		/// Convert a List of type T to a List of type IEntity.
		/// </summary>
		public static System.Collections.Generic.List<IEntity> ConvertToIEntity(System.Collections.Generic.List<T> list)
		{
			return list.ConvertAll<IEntity>(converterToIEntity);
		}

		/// <summary>
		/// Convert a List of type IEntity to a List of type T.
		/// </summary>
		public static System.Collections.Generic.List<T> ConvertFromIEntity(System.Collections.Generic.List<IEntity> list)
		{
			return list.ConvertAll<T>(converterFromIEntity);
		}
	}
}
