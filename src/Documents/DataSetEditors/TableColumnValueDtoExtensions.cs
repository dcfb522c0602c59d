/*
 * Evaluates a calculated table column for one row. It reads the column's calculation text in the
 * form {column} op {column}, finds both columns by name, and combines their integer values in that
 * row. The result is written into the value and also returned. Any unmet condition returns null
 * and leaves the value unchanged.
 */
using Landarel.Dto.Documents.Data;
using Landarel.Dto.Documents.Model;
using Landarel.Dto.Documents.Model.Types;
using System.Linq;
using System.Text.RegularExpressions;

namespace Landarel.UI.Documents.DataSetEditors
{
    public static class TableColumnValueDtoExtensions
    {
        public static object? Calculate(this TableColumnValueDto value, TableModelDto model, TableRowDto row)
        {
            if (value == null || model == null || row == null)
            {
                return null;
            }

            // Only a column whose data type is CalculatedTypeDto can be evaluated; an id not found
            // in the model also gives null.
            var calculatedType = model.Columns.FirstOrDefault(f => f.Id == value.ModelId)?.DataType as CalculatedTypeDto;
            if (calculatedType == null)
            {
                return null;
            }

            // Only the first match in the calculation is used. Example: "{Aantal} * {Prijs}" gives
            // kolom1 Aantal, op * and kolom2 Prijs.
            var operationPattern = @"{(?<kolom1>.*)\}\s*(?<op>\+|\-|\*|\/)\s*\{(?<kolom2>.*)\}";
            var operationMatch = Regex.Matches(calculatedType.Calculation, operationPattern, RegexOptions.Multiline).FirstOrDefault();

            if (operationMatch == null || !operationMatch.Success)
            {
                return null;
            }

            // The captured name is trimmed and upper-cased before the lookup, so case and
            // surrounding spaces in the calculation text do not matter.
            var kolomNaam1 = operationMatch.Groups["kolom1"].Value.Trim().ToUpper();
            var kolom1 = model.Columns.FirstOrDefault(f => f.Name.ToUpper() == kolomNaam1);
            if (kolom1 == null)
            {
                return null;
            }

            var kolomNaam2 = operationMatch.Groups["kolom2"].Value.Trim().ToUpper();
            var kolom2 = model.Columns.FirstOrDefault(f => f.Name.ToUpper() == kolomNaam2);
            if (kolom2 == null)
            {
                return null;
            }

            // Both columns must have the same data type class, and it must be exactly IntTypeDto
            // or ListTypeDto; subclasses do not pass.
            if (kolom1.DataType.GetType() != kolom2.DataType.GetType())
            {
                return null;
            }

            if (kolom1.DataType.GetType() != typeof(IntTypeDto) && kolom1.DataType.GetType() != typeof(ListTypeDto))
            {
                return null;
            }

            // A missing cell or a null IntValue counts as 0. For example, 7 and a missing cell
            // with "-" give 7.
            var waarde1 = row.Columns.FirstOrDefault(f => f.ModelId == kolom1.Id)?.IntValue ?? 0;
            var waarde2 = row.Columns.FirstOrDefault(f => f.ModelId == kolom2.Id)?.IntValue ?? 0;

            switch (operationMatch.Groups["op"].Value.Trim())
            {
                case "*":
                    value.IntValue = waarde1 * waarde2;
                    break;
                case "+":
                    value.IntValue = waarde1 + waarde2;
                    break;
                case "-":
                    value.IntValue = waarde1 - waarde2;
                    break;
                case "/":
                    // Division by zero returns null instead of throwing. Integer division
                    // truncates, so 7 / 2 gives 3.
                    if (waarde2 == 0)
                    {
                        return null;
                    }
                    value.IntValue = waarde1 / waarde2;
                    break;
                default:
                    return null;
            }

            return value.IntValue;
        }
    }
}
