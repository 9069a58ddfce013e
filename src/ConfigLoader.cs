/*
 * Adds LoadCreateConfig to every object: it picks a config path, either given or from the runtime
 * type's CreateConfigPathAttribute, resolves relative paths under BaseDirectory\Config, then
 * passes object and path to ConverterInternal.RestoreBindingObject.
 */
using System;
using System.IO;
using System.Linq;

namespace ConfigCreate
{
	public static class ConfigLoader
	{
		public static void LoadCreateConfig(this object obj, string config_file = null)
		{

			//不传参直接根据特性加载
			if (string.IsNullOrEmpty(config_file))
			{
				if (obj
							.GetType()
							.GetCustomAttributes(typeof(CreateConfigPathAttribute), true).FirstOrDefault() is not CreateConfigPathAttribute attr)
				{
					// With no argument and no attribute, inherited ones included, nothing is
					// loaded.
					return;
				}
				else
				{
					config_file = attr.ConfigPath;
					if (!Path.IsPathRooted(config_file))
					{
						config_file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Config", config_file);
					}
				}
			}
			else
			{
				if (!Path.IsPathRooted(config_file))
				{
					config_file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Config", config_file);
				}
			}
			if(!string.IsNullOrEmpty(config_file))
			ConverterInternal.RestoreBindingObject(obj, config_file);
		}
	}
}
