/*
 * Data shapes for a two-level menu: each MenuGenerator entry holds display text, icon styling, a
 * link, a count and a list of SubMenu items, each with its own title, name and link.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace BlazorWebApp.Core.Models
{
    public class MenuGenerator
    {
        public List<SubMenu> SubMenus { get; set; } = new List<SubMenu>();        
        public string Category { get; set; }
        public string IconClass { get; set; }
        public string IconColor { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
        public int ToolCount { get; set; }
    }

    public class SubMenu
    {
        public string Title { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
    }
}
