/*
 * Checks that every public property of dataContext raises PropertyChanged with its own name on
 * each assignment, even when the assigned value equals the current one.
 */
using System.Collections.Generic;
using Azure_AD_Group_Bulk_Add;
using Xunit;

namespace Azure_AD_Group_Bulk_Add.Tests
{
    public class DataContextTests
    {
        // The bindings refresh only when a setter announces its own property's name.
        [Fact]
        public void EverySetterRaisesPropertyChangedWithItsOwnNameOnEachAssignment()
        {
            var context = new dataContext();
            var raised = new List<string>();
            context.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            foreach (var property in typeof(dataContext).GetProperties())
            {
                raised.Clear();
                object value = property.GetValue(context);
                // Storing the value just read, twice, requires an event on each set with no
                // equality check, so the expected list holds the name twice.
                property.SetValue(context, value);
                property.SetValue(context, value);
                Assert.Equal(new[] { property.Name, property.Name }, raised);
            }
        }
    }
}
