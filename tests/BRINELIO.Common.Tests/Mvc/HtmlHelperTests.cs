/*
 * Tests the MVC HtmlHelper extensions by rendering against a Profile model and comparing the
 * markup. The exact-match asserts rely on TagBuilder writing attributes in sorted order, and on
 * the helpers HTML-encoding item text and image paths. Covered are the DropdownTree, RangeSlider,
 * Spinner, Switch and UploadFile inputs, the validation message, checkbox lists and trees, and
 * image, discount and button helpers, plus enum select lists.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using BRINELIO.Common;
using Xunit;

namespace BRINELIO.Common.Tests.Mvc
{
    public enum Sex
    {
        /// <summary>
        /// Only Male has a Description, so the enum test shows text from the attribute for Male and
        /// from the plain name for Female.
        /// </summary>
        [Description("男")]
        Male,
        Female
    }

    public class Profile
    {
        public int ParentId { get; set; }
        public int Age { get; set; }
        public decimal Price { get; set; }
        public bool Active { get; set; }
        public string Photos { get; set; }
        public string Roles { get; set; }
    }

    public class HtmlHelperTests
    {
        /// <summary>
        /// ParentId 5 and Age 30 become current values; Photos holds pipe-separated paths and Roles
        /// "2" selects the second role.
        /// </summary>
        private static readonly Profile Model = new Profile { ParentId = 5, Age = 30, Price = 9.5m, Active = true, Photos = "a.png|b.png", Roles = "2" };

        private static IEnumerable<System.Web.Mvc.SelectListItem> Roles()
        {
            return new[]
            {
                new System.Web.Mvc.SelectListItem { Value = "1", Text = "读<者>", Selected = true },
                new System.Web.Mvc.SelectListItem { Value = "2", Text = "作者" }
            };
        }

        [Fact]
        public void DropdownTreeRendersASelectWithItsOptions()
        {
            var html = Views.Html(Model);
            // The true argument renders the placeholder option as disabled; the bound call without
            // it gets a plain option.
            string plain = html.DropdownTree("Menu", new DropdownTreeOptions("/menus", true)).ToString();
            Assert.Equal("<select data-method=\"GET\" data-parent-field=\"ParentId\" data-text-field=\"Name\" data-top-value=\"0\" data-url=\"/menus\" data-value-field=\"Id\" id=\"Menu\" name=\"Menu\">"
                + "<option disabled=\"disabled\" value=\"0\">-=请选择=-</option></select>", plain);

            string bound = html.DropdownTreeFor(m => m.ParentId, new DropdownTreeOptions("/menus"), new { @class = "tree" }).ToString();
            Assert.Contains("class=\"tree\"", bound);
            Assert.Contains("data-current-value=\"5\"", bound);
            Assert.Contains("name=\"ParentId\"", bound);
            Assert.Contains("<option value=\"0\">", bound);

            var shared = new DropdownTreeOptions("/menus");
            html.DropdownTreeFor(m => m.ParentId, shared);
            // Reusing one options object for two fields still gives each field its own value, 30
            // for Age, and CurrentValue on the shared object stays null.
            Assert.Contains("data-current-value=\"30\"", html.DropdownTreeFor(m => m.Age, shared).ToString());
            Assert.Null(shared.CurrentValue);
            html.ViewContext.ViewData["CategoryId"] = 8;
            // Without a model property, the current value comes from ViewData under the field
            // name.
            Assert.Contains("data-current-value=\"8\"", html.DropdownTree("CategoryId", shared).ToString());
        }

        [Fact]
        public void RangeSliderSpinnerAndSwitchCarryTheirOptionsAndTheModelValue()
        {
            var html = Views.Html(Model);
            string slider = html.RangeSliderFor(m => m.Age, new RangeSliderOptions("array", 0, 90, 5, new object[] { 10, 20 }, "岁")).ToString();
            // From and to default to the minimum and maximum, values are joined with commas, and
            // the model's 30 is the input value.
            Assert.Equal("<input data-from=\"0\" data-max=\"90\" data-min=\"0\" data-step=\"5\" data-to=\"90\" data-type=\"array\" data-unit=\"岁\" data-values=\"10,20\" id=\"Age\" name=\"Age\" type=\"text\" value=\"30\" />", slider);
            // Default options leave out data-unit.
            Assert.DoesNotContain("data-unit", html.RangeSliderFor(m => m.Age, new RangeSliderOptions()).ToString());

            string spinner = html.SpinnerFor(m => m.Price, new SpinnerOptions(1), new { style = "width:80px" }).ToString();
            // SpinnerOptions(1) sets both the minimum and the step to 1; the extra style attribute
            // is merged into the input.
            Assert.Equal("<input data-culture=\"zh\" data-min=\"1\" data-number-format=\"n\" data-step=\"1\" id=\"Price\" name=\"Price\" style=\"width:80px\" type=\"text\" value=\"9.5\" />", spinner);

            string on = html.SwitchFor(m => m.Active, new SwitchOptions("开", "关")).ToString();
            Assert.Equal("<input checked=\"checked\" data-off-text=\"关\" data-on-text=\"开\" id=\"Active\" name=\"Active\" type=\"checkbox\" value=\"true\" />", on);
            // A model whose Active is false renders no checked attribute with the four-argument
            // options either.
            Assert.DoesNotContain("checked", Views.Html(new Profile()).SwitchFor(m => m.Active, new SwitchOptions("green", "开", "red", "关")).ToString());
        }

        [Fact]
        public void UploadFileKeepsThePathsInAHiddenField()
        {
            var html = Views.Html(Model);
            // The paths go into a hidden field; the file input itself carries no name.
            Assert.Equal("<input id=\"Photos\" name=\"Photos\" type=\"hidden\" value=\"a.png|b.png\" /><input type=\"file\" />", html.UploadFileFor(m => m.Photos).ToString());
            Assert.Equal("<input id=\"Pics\" name=\"Pics\" type=\"hidden\" value=\"x.png|y.png\" /><input accept=\"image/*\" type=\"file\" />",
                html.UploadFile("Pics", new List<string> { "x.png", "y.png" }, new { accept = "image/*" }).ToString());
        }

        [Fact]
        public void ValidationForShowsTheFieldErrorOptionallyOffset()
        {
            var html = Views.Html(Model);
            html.ViewContext.ViewData.ModelState.AddModelError("Age", "太小");
            Assert.Equal("<span class=\"field-validation-error\">太小</span>", html.ValidationFor(m => m.Age).ToString());
            // An offset of 2 wraps the message in a col-sm-offset-2 div.
            Assert.Equal("<div class=\"col-sm-offset-2\"><span class=\"field-validation-error\">太小</span></div>", html.ValidationFor(m => m.Age, 2).ToString());
        }

        [Fact]
        public void CheckboxListRendersEachItemVerticallyOrInline()
        {
            var html = Views.Html(Model);
            string vertical = html.CheckboxList("Roles", Roles(), LayoutDirection.Vertical).ToString();
            // Ids add the item index to the name, the label text is HTML-encoded, and checked
            // comes from the item's Selected.
            Assert.Equal("<div class=\"checkbox\"><label><input checked=\"checked\" id=\"Roles_0\" name=\"Roles\" type=\"checkbox\" value=\"1\" /> 读&lt;者&gt;</label></div>"
                + "<div class=\"checkbox\"><label><input id=\"Roles_1\" name=\"Roles\" type=\"checkbox\" value=\"2\" /> 作者</label></div>", vertical);
            // The horizontal layout uses inline labels instead of checkbox divs.
            Assert.StartsWith("<label class=\"checkbox-inline\">", html.CheckboxList("Roles", Roles(), LayoutDirection.Horizontal).ToString());
        }

        [Fact]
        public void CheckboxListForChecksTheModelsValues()
        {
            string bound = Views.Html(Model).CheckboxListFor(m => m.Roles, Roles(), LayoutDirection.Horizontal).ToString();
            // The model's Roles value "2" checks the second item.
            Assert.Contains("<input checked=\"checked\" id=\"Roles_1\" name=\"Roles\" type=\"checkbox\" value=\"2\" />", bound);
            // A list of int values checks the items whose values match.
            string numbers = Views.Html(Model).CheckboxList("RoleIds", new List<int> { 2 }, Roles(), LayoutDirection.Horizontal).ToString();
            Assert.Contains("<input checked=\"checked\" id=\"RoleIds_1\" name=\"RoleIds\" type=\"checkbox\" value=\"2\" />", numbers);
        }

        [Fact]
        public void CheckboxTreeNestsChildrenAndChecksGivenValues()
        {
            var trees = new[]
            {
                new Tree<int, string> { Value = 1, Text = "根", Childrens = new[] { new Tree<int, string> { Value = 2, Text = "子" }, new Tree<int, string> { Value = 3, Text = "<b>" } } }
            };
            var html = Views.Html(Model);
            // Values in "1,3" are checked at every depth, the extra class is added after
            // checkbox-tree, and the "<b>" text is encoded.
            string tree = html.CheckboxTree("Menus", "1,3", trees, new { @class = "wide" }).ToString();
            Assert.Equal("<div class=\"checkbox-tree wide\"><ul><li><input checked=\"checked\" name=\"Menus\" type=\"checkbox\" value=\"1\" /><label>根</label>"
                + "<ul><li><input name=\"Menus\" type=\"checkbox\" value=\"2\" /><label>子</label></li>"
                + "<li><input checked=\"checked\" name=\"Menus\" type=\"checkbox\" value=\"3\" /><label>&lt;b&gt;</label></li></ul></li></ul></div>", tree);
            // A full-width comma separates values the same way as an ASCII comma.
            Assert.Equal(tree.Replace(" wide", ""), html.CheckboxTree("Menus", "1，3", trees).ToString());
            // An empty tree renders only the wrapper div.
            Assert.Equal("<div class=\"checkbox-tree\"></div>", html.CheckboxTree("Menus", "", new Tree<int, string>[0]).ToString());
        }

        [Fact]
        public void ImagesDiscountsAndAnchorButtons()
        {
            var html = Views.Html(Model);
            // The empty segment between "||" is skipped and the quote in the path is encoded.
            Assert.Equal("<img src=\"a.png\" /><img src=\"b&quot;.png\" />", html.ShowImages("a.png||b\".png").ToString());
            // 0.85 is shown as 8.5 with "折" appended, and 1 as "无折扣" (no discount).
            Assert.Equal("8.5折", html.ShowDiscount(0.85m).ToString());
            Assert.Equal("无折扣", html.ShowDiscount(1m).ToString());
            Assert.Equal("<a class=\"btn btn-primary\" href=\"/add\" id=\"add\" title=\"新增\"><i class=\"fa fa-plus\"></i> 新增</a>",
                html.AnchorButton("新增", "/add", "btn-primary", "fa-plus", true, new { id = "add" }).ToString());
            // A disabled button ignores the given style and URL, uses btn-white disabled and a
            // "javascript:;" href, and drops the extra attributes.
            Assert.Equal("<a class=\"btn btn-white disabled\" disabled=\"disabled\" href=\"javascript:;\" title=\"新增\"><i class=\"fa fa-plus\"></i> 新增</a>",
                html.AnchorButton("新增", "/add", "btn-primary", "fa-plus", false, null).ToString());
        }

        [Fact]
        public void EnumsBecomeSelectListsWithDescriptions()
        {
            var items = Sex.Female.ToSelectList().ToList();
            // Text is the Description, or else the name; Value is the name, and only the value
            // called on, Female, is selected.
            Assert.Equal(new[] { "男:Male:False", "Female:Female:True" }, items.Select(i => i.Text + ":" + i.Value + ":" + i.Selected).ToArray());
            Assert.Equal("男", Sex.Male.ToDescription());
        }
    }
}
