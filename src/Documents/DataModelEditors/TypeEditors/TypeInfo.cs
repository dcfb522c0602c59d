/*
 * Two lookup tables map a data type DTO's simple class name to an icon name and a Dutch display
 * title. Both tables cover the same seven types, ContainerDto among them. Keys come from nameof,
 * so they carry no namespace and must be matched against Type.Name, not FullName.
 */
using System.Collections.Generic;
using Landarel.Dto.Documents.Model.Types;

namespace Landarel.UI.Documents.DataModelEditors.TypeEditors
{
    internal static class TypeInfo
    {
        /// <summary>
        /// Reading a type that is not listed through the indexer throws KeyNotFoundException;
        /// TryGetValue avoids that.
        /// </summary>
        public static IDictionary<string, string> Icons { get; } = new Dictionary<string, string>()
        {
            {  nameof( DateTimeTypeDto ), "calendar-date" },
            {  nameof( ListTypeDto ), "list-ol" },
            {  nameof( TextTypeDto ), "card-text" },
            { nameof( IntTypeDto ), "123" },
            { nameof( EmployeeListTypeDto ), "people" },
            {  nameof( ContainerDto ), "collection" },
            {  nameof( CalculatedTypeDto ), "calculator" },
        };


        public static IDictionary<string, string> Titles { get; } = new Dictionary<string, string>()
        {
            {  nameof( DateTimeTypeDto ), "Datum/tijd" },
            {  nameof( ListTypeDto ), "Lijst" },
            {  nameof( TextTypeDto ), "Tekst" },
            { nameof( IntTypeDto ), "Geheel getal" },
            { nameof( EmployeeListTypeDto ), "Medewerkerselectie" },
            {  nameof( ContainerDto ), "Container" },
            {  nameof( CalculatedTypeDto ), "Berekende waarde" },
        };
    }
}
