/*
 * Builds AutoMapper mappers between two types and offers extension methods that map single
 * objects, whole pages and deleted-record tuples into answer types.
 */
using System;
using System.Linq;
using AutoMapper;
using GALREVAN.Framework.ApiUtils.Responses;

namespace GALREVAN.Framework.Common
{
    public static class AutoMapperUtils
    {
        /// <summary>
        /// Copies every member, nulls included.
        /// </summary>
        public static IMapper GetMapper<TSource, TDest>()
        {
            // A new configuration and mapper are built on every call, so nothing is cached between
            // calls; the map relies on AutoMapper matching members by name.
            return new MapperConfiguration(config => config.CreateMap<TSource, TDest>()).CreateMapper();
        }

        /// <summary>
        /// Skips the members that are null in the source, so the destination keeps its values.
        /// </summary>
        public static IMapper GetIgnoreNullMapper<TSource, TDest>()
        {
            return new MapperConfiguration(config => config.CreateMap<TSource, TDest>()
                .ForAllMembers(member => member.Condition((source, dest, sourceMember) => sourceMember != null))).CreateMapper();
        }

        public static TDest AutoMap<TSource, TDest>(this TSource source)
        {
            return GetMapper<TSource, TDest>().Map<TDest>(source);
        }

        /// <summary>
        /// Only Data is mapped, item by item with one shared mapper; CurrentPage, PageSize and
        /// TotalCount are copied unchanged.
        /// </summary>
        public static ResponsePagination<TDest> AutoMap<TSource, TDest>(this ResponsePagination<TSource> source)
        {
            var mapper = GetMapper<TSource, TDest>();
            return new ResponsePagination<TDest>
            {
                Data = source.Data.Select(item => mapper.Map<TDest>(item)).ToList(),
                CurrentPage = source.CurrentPage,
                PageSize = source.PageSize,
                TotalCount = source.TotalCount
            };
        }

        /// <summary>
        /// Turns the tuple DeleteAsync returns into the delete answer.
        /// </summary>
        public static ResponseDelete CreateResponseDeleteModel(this (Guid Id, string Name) deleted)
        {
            return new ResponseDelete { Id = deleted.Id, Name = deleted.Name };
        }
    }
}
