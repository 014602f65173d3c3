/*
 * Tests the validation base behind the sign-up form. It checks that each property keeps a single
 * message, and that ErrorsChanged fires only for properties whose errors actually change across
 * successive Validate calls.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using Xunit;

namespace Babel.Tests.Babel
{
    /// <summary>The sign-up form's validation base: one message per property, and change events.</summary>
    public class ModelErrorValidatorTests
    {
        public class Form
        {
            public string Name { get; set; }
            public string Email { get; set; }
        }

        private class FormValidator : ModelErrorValidator<Form>
        {
            public FormValidator()
            {
                // Stop ends each property's rule chain at its first failure, so a blank Name
                // yields "blank" and never also "short".
                RuleLevelCascadeMode = CascadeMode.Stop;
                RuleFor(f => f.Name).NotEmpty().WithMessage("blank").MinimumLength(3).WithMessage("short");
                RuleFor(f => f.Email).NotEmpty().WithMessage("no mail");
            }
        }

        [Fact]
        public void Validate_KeepsOneMessagePerProperty_AndRaisesOnlyForChanges()
        {
            // Used through the project's own interface, which is where HasErrors, GetAllErrors and
            // ErrorsChanged come from.
            Seldevik.Babel.Validation.IValidator<Form> validator = new FormValidator();
            var changed = new List<string>();
            validator.ErrorsChanged += (s, e) => changed.Add(e.PropertyName);

            validator.Validate(new Form());
            Assert.True(validator.HasErrors);
            Assert.Equal(new[] { "blank", "no mail" }, validator.GetAllErrors().OrderBy(m => m));
            Assert.Equal(new[] { "blank" }, validator.GetErrors("Name").Cast<string>());
            // The first run raises one event for each property that gained an error.
            Assert.Equal(new[] { "Email", "Name" }, changed.OrderBy(n => n));

            changed.Clear();
            validator.Validate(new Form { Name = "ab" });
            Assert.Equal(new[] { "short" }, validator.GetErrors("Name").Cast<string>());
            // Name's message changes from "blank" to "short", which raises two events for Name,
            // while Email's unchanged error raises none.
            Assert.Equal(new[] { "Name", "Name" }, changed);

            changed.Clear();
            validator.Validate(new Form { Name = "abc", Email = "a@b.example" });
            Assert.False(validator.HasErrors);
            // Clearing both errors raises one event for each property.
            Assert.Equal(new[] { "Email", "Name" }, changed.OrderBy(n => n));

            changed.Clear();
            validator.Validate(new Form { Name = "abcd", Email = "a@b.example" });
            // Validating again with no errors before and none after raises no events.
            Assert.Empty(changed);
        }
    }
}
