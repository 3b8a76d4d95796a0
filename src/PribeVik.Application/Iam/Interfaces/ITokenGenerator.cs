/*
 * Contract that turns a user into an authentication response holding a token, an e-mail and roles.
 */
using PribeVik.Application.Iam.Services.Accounts.Dto;
using PribeVik.Common.Models.Responses;
using PribeVik.Domain.Iam.Entities;

namespace PribeVik.Application.Iam.Interfaces;

public interface ITokenGenerator
{
    Task<Response<AuthenticationResponseDto>> GenerateUserToken(User user);
}
