// Several files of this part name framework, Prism and project types without importing their
// namespaces: the part was built with these imports for every file.
global using System;
global using System.Collections.Generic;
global using System.Collections.ObjectModel;
global using System.Linq;
global using System.Threading;
global using System.Threading.Tasks;
global using Microsoft.Extensions.Localization;
global using Microsoft.Extensions.Logging;
global using Prism.Commands;
global using Prism.Events;
global using Prism.Ioc;
global using Prism.Mvvm;
global using Prism.Regions;
global using Prism.Services.Dialogs;
global using EvteTo.Elbelix.Client.Contracts;
global using EvteTo.Elbelix.Client.Events;
global using EvteTo.Elbelix.Client.Extensions;
global using EvteTo.Elbelix.Client.Infra;
global using EvteTo.Elbelix.Client.UI.Contracts;
